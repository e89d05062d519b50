/*
 * Moves between scenes with a fade and a progress label: each Load method stores the current scene
 * name, starts the fade and begins an async load that is held back from activating. Update shows
 * progress and lets the new scene activate once loading reaches 0.9 and the fade is done; leaving
 * the splash scene also waits for an interstitial ad, or for three seconds. While nothing is
 * loading, Escape goes back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    [SerializeField] private FadeImage fadeImage;
    [SerializeField] private string previousScene;

    private AsyncOperation loading;

    private static bool _bShown;
    private const float cd = 3.0f;
    float cdcount;

    private void Update()
    {
        if (loading != null)
        {
            // While activation is held, progress climbs from 0 toward 0.9, so the label shows the
            // rounded percent, e.g. 0.456 shows 46%.
            if (loading.progress * 100 > 1)
            {
                fadeImage.setLoadText(Mathf.Round(loading.progress * 100) + "%");
            }
            else
            {
                fadeImage.setLoadText("cargando");
            }
        }

        if (loading != null && SceneManager.GetActiveScene().name.Equals("SplashScene"))
        {
            cdcount += Time.deltaTime;
            // After 3 s the flag is forced on, so the splash scene cannot wait forever for an ad.
            if (cdcount >= cd && !AdController.InterstitialShown)
            {
                AdController.InterstitialShown = true;
            }
            try
            {
                if (!AdController.InterstitialShown)
                {
                    // Called every frame until the flag turns on; exceptions are swallowed so the
                    // loading checks below still run.
                    AdsManager.Instance.ShowInterstitialFacebook();
                }
            }
            catch (System.Exception)
            {

            }

            if (loading.progress >= 0.9f && fadeImage.IsFaded() && AdController.InterstitialShown)
            {
                loading.allowSceneActivation = true;
                // Reset so the next load from the splash scene waits for an ad again.
                AdController.InterstitialShown = false;
            }
        }
        else if (loading != null && loading.progress >= 0.9f && fadeImage.IsFaded())
        {
            loading.allowSceneActivation = true;
        }

        if (loading == null && Input.GetKeyDown(KeyCode.Escape))
        {
            GoBack();
        }
    }

    private void SavePreviousScene()
    {
        PlayerPrefsData.SavePreviousScene(SceneManager.GetActiveScene().name);
    }

    public void LoadGameScene()
    {
        // One load per loader at a time; repeated taps are ignored.
        if (loading != null) return;

        SavePreviousScene();
        fadeImage.StarFadingIn();
        loading = SceneManager.LoadSceneAsync("GameScene");
        loading.allowSceneActivation = false;
    }

    public void LoadInventoryScene()
    {
        if (loading != null) return;

        SavePreviousScene();
        fadeImage.StarFadingIn();
        loading = SceneManager.LoadSceneAsync("InventoryScene");
        loading.allowSceneActivation = false;
    }

    public void LoadSplashScene()
    {
        if (loading != null) return;

        SavePreviousScene();
        fadeImage.StarFadingIn();
        loading = SceneManager.LoadSceneAsync("SplashScene");
        loading.allowSceneActivation = false;
    }

    public void LoadStoreScene()
    {
        if (loading != null) return;

        SavePreviousScene();
        fadeImage.StarFadingIn();
        loading = SceneManager.LoadSceneAsync("StoreScene");
        loading.allowSceneActivation = false;
    }

    public void LoadPreviousScene()
    {
        if (loading != null) return;

        fadeImage.StarFadingIn();
        // The stored previous scene is read before SavePreviousScene overwrites it with this
        // scene, so going back twice returns here.
        loading = SceneManager.LoadSceneAsync(PlayerPrefsData.GetPreviousScene());
        loading.allowSceneActivation = false;
        SavePreviousScene();
    }
    public void GoBack()
    {
        if (loading != null || SceneManager.GetActiveScene().name.Equals("SplashScene"))
            return;

        fadeImage.fade();

        // With no previous scene set in the inspector, going back quits the application instead.
        if (previousScene == string.Empty)
        {
            Application.Quit();
            return;
        }

        SavePreviousScene();
        fadeImage.StarFadingIn();
        loading = SceneManager.LoadSceneAsync(previousScene);
        loading.allowSceneActivation = false;
    }
}
