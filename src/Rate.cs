/*
 * Button handlers for a rating prompt: one opens a store page, the other requests an interstitial
 * ad, and both hide the prompt.
 */
using UnityEngine;

public class Rate : MonoBehaviour
{

    public void callURL()//android
    {
        Application.OpenURL("market://details?id=com.example.bottleflip4");
        this.gameObject.SetActive(false);
    }

    public void no()
    {
        AdsManager.Instance.ShowInterstitialFacebook();
        this.gameObject.SetActive(false);
    }

}
