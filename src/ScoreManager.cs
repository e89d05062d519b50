/*
 * Tracks the score for a run of upright landings and pays out its rewards. AddScore raises the
 * score and the best score, feeds the daily box, pays coins and floats a coin image. On a failed
 * throw, ResetScore opens the rewarded window and blocks throwing. Update finishes the reset once
 * CloseVideo has been called, and keeps the score if RewardVideo was called first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    [SerializeField] Text _scoreText;
    [SerializeField] Text _bestScoreText;
    [SerializeField] DailyBoxManager _dailyBoxManager;
    [SerializeField] GameObject _ratingWindow;
    [SerializeField] GameObject _rewardedWindow;
    [SerializeField] UnityEngine.UI.Image _rewardImage;
    [SerializeField] Sprite _5coins;
    [SerializeField] Sprite _10coins;
    [SerializeField] Sprite _20coins;
    [SerializeField] Sprite _30coins;
    Vector3 _rewardInitialPos;
    [SerializeField] CoinsController _coinsController;
    [SerializeField] ThrowBottle _bottle;
    private int _currentScore;
    /// <summary>
    /// These flags are static so the static RewardVideo and CloseVideo can set them without an
    /// instance.
    /// </summary>
    private static bool _bRewarded;
    private static bool _bReseting;
    private static bool _bVideoClosed;

    void Awake()
    {
        _bestScoreText.text = "Best: " + PlayerPrefsData.GetBestScore();
        _scoreText.text = "0";
        _rewardInitialPos = _rewardImage.transform.position;
    }

    void Update()
    {
        // Waits for both a pending reset and a closed video; afterwards both flags clear and the
        // bottle can be thrown again.
        if (_bReseting && _bVideoClosed)
        {
            SetScoreToZero();
            _bReseting = false;
            _bVideoClosed = false;
            _rewardedWindow.SetActive(false);
            _bottle.BoxPanelOpen(false);
        }
    }

    public void AddScore(int qty = 1)
    {
        // The daily box always gets one point, whatever qty is.
        _dailyBoxManager.AddScore();
        _currentScore += qty;
        _scoreText.text = _currentScore.ToString();
        LeanTween.scale(_scoreText.rectTransform, Vector3.one * 2, 0.25f).setEaseOutBounce().setOnComplete(()=> {
            LeanTween.scale(_scoreText.rectTransform, Vector3.one, 0.25f);
        });

        if (_currentScore > PlayerPrefsData.GetBestScore())
        {
            _bestScoreText.text = "Best: " + _currentScore.ToString();
            PlayerPrefsData.SaveBestScore(_currentScore);
            LeanTween.scale(_bestScoreText.rectTransform, Vector3.one * 1.2f, 0.25f).setEaseOutBounce().setOnComplete(()=> {
                LeanTween.scale(_bestScoreText.rectTransform, Vector3.one, 0.25f);
            });
        }

        // The rating window opens at most once, on the first score of 2 or more, since the shown
        // flag is saved.
        if (_currentScore >= 2 && PlayerPrefsData.GetRatingWindowShowed() == 0)
        {
            _ratingWindow.SetActive(true);
            PlayerPrefsData.SaveRatingWindowShowed();
        }

        // Stops an earlier float and moves the reward back and scales it to zero first, so a
        // landing during an earlier float restarts the animation.
        LeanTween.cancel(_rewardImage.gameObject);
        ResetRewardPosition();
        ShowReward();
    }

    private void ShowReward()
    {
        // The coin award grows with the score: 1 gives 5, 2 gives 10, 3 gives 20, and any higher
        // score gives 30.
        switch (_currentScore)
        {
            case 1:
                _rewardImage.sprite = _5coins;
                _coinsController.AddCoins(5);
                break;
            case 2:
                _rewardImage.sprite = _10coins;
                _coinsController.AddCoins(10);
                break;
            case 3:
                _rewardImage.sprite = _20coins;
                _coinsController.AddCoins(20);
                break;
            default:
                if (_currentScore > 3)
                {
                    _rewardImage.sprite = _30coins;
                    _coinsController.AddCoins(30);
                }
                break;
        }
        LeanTween.scale(_rewardImage.rectTransform, Vector3.one, 0.5f);
        // Floats the coin image to local y 100 over 3 s, then hides it again.
        LeanTween.moveLocalY(_rewardImage.gameObject, 100f, 3f).setOnComplete(() => ResetRewardPosition());
    }

    private void ResetRewardPosition()
    {
        _rewardImage.transform.position = _rewardInitialPos;
        // Scale zero hides the image until ShowReward scales it back to 1.
        _rewardImage.rectTransform.localScale = Vector3.zero;
    }

    public void ResetScore()
    {
        // Nothing happens at score 0, so a miss with no score neither shows the window nor blocks
        // the bottle.
        if (_currentScore > 0)
        {
            _bReseting = true;
            _rewardedWindow.SetActive(true);
            _bottle.BoxPanelOpen(true);
        }
    }

    public void SetScoreToZero()
    {
        // A watched reward keeps the score once, and the flag is used up here.
        if (_bRewarded)
        {
            _bRewarded = false;
            return;
        }
        _currentScore = 0;
        _scoreText.text = _currentScore.ToString();
    }

    public static void RewardVideo()
    {
        _bRewarded = true;
    }

    public static void CloseVideo()
    {
        _bVideoClosed = true;
    }
}
