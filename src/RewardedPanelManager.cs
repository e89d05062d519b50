/*
 * Handles the two buttons of a rewarded-video panel: one plays a video through the shared ads
 * singleton, the other declines it.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using GoogleMobileAds.Api;

public class RewardedPanelManager : MonoBehaviour
{
    [SerializeField]
    private ScoreManager _scoreManager;

    [SerializeField]
    private ThrowBottle _throwBottle;

    public void ShowVideo()
    {
        // Streamming de video

        AdsManager.Instance.ShowRewardBasedVideo();
    }

    public void DontShow()
    {
        // Declining resets the score and closes the panel with no reward.
        _scoreManager.SetScoreToZero();
        _throwBottle.BoxPanelOpen(false);
        ScoreManager.CloseVideo();
    }
}
