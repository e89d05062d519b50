/*
 * Moves straight from this scene to the splash scene on Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Preload : MonoBehaviour
{
    private void Start()
    {
        SceneManager.LoadScene("SplashScene", LoadSceneMode.Single);
    }
}
