/*
 * A click on this object's collider loads the splash scene on its own.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSplashButton : MonoBehaviour
{
    private void OnMouseDown()
    {
        SceneManager.LoadScene("SplashScene", LoadSceneMode.Single);
    }
}
