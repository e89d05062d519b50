/*
 * Moves this UI image five units down once at start, only when its sprite matches one of two
 * names.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class AdapTable : MonoBehaviour
{

    private Sprite msprite;
    private RectTransform rtransform;
    // Use this for initialization
    void Start()
    {
        this.msprite = this.GetComponent<Image>().sprite;
        this.rtransform = this.GetComponent<RectTransform>();

        // The names must match exactly, including case; any other sprite keeps its position.
        if(this.msprite.name.Equals("mesa_14") || this.msprite.name.Equals("mesa_15"))
        {
            this.rtransform.position = this.rtransform.position - Vector3.up * 5;
        }

    }
}
