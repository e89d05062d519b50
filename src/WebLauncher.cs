/*
 * Opens URL when the object is clicked, and does nothing while URL is null.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WebLauncher : MonoBehaviour
{
    public string URL;

    void OnMouseDown()
    {
        if (URL != null)
        {
            Debug.Log(URL);
            Application.OpenURL(URL);
        }
    }
}
