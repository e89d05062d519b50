/*
 * Runs a reward box that needs both a finished countdown and enough score. While the countdown
 * from the saved open time runs, Update fills the image and shows the time left. Once it ends,
 * landed throws reported through AddScore fill the box up to the needed score. OpenDailyBox then
 * saves a new open time, clears the score and shows the opening canvas.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class DailyBoxManager : MonoBehaviour
{
    private DateTime previousTime = new DateTime();
    [SerializeField] private Text _scoreText;
    [SerializeField] private Image _fillImage;
    [SerializeField] private Image _openImage;
    [SerializeField] private Image parentImage;
    [SerializeField] private LoadOpenBoxCanvas openLoader;
    private int _currentScore;
    private int _necessaryScore = 10;
    private bool _bIsAvailable;
    /// <summary>
    /// Countdown length in seconds; at zero elapsed it shows as 09:59:59.
    /// </summary>
    float timeToOpen = 35999f; 

    void Awake()
    {
        _currentScore = PlayerPrefsData.GetDailyBoxScore();
        if (PlayerPrefsData.GetDailyBoxOpenTime() == string.Empty)
        {
            // An unset time stays at DateTime's minimum value, so the elapsed time is huge and the
            // box becomes available on the first frame.
            previousTime = new DateTime();
        }
        else
        {
            // The stored text is the DateTime.ToBinary value, which FromBinary turns back into the
            // same time.
            long temp = Convert.ToInt64(PlayerPrefsData.GetDailyBoxOpenTime());
            previousTime = DateTime.FromBinary(temp);
        }
    }

    void Update()
    {
        if (!_bIsAvailable)
        {
            TimeSpan diff = DateTime.Now.Subtract(previousTime);
            float diffSeconds = (float)(diff.TotalSeconds);
            _fillImage.fillAmount = diffSeconds / (timeToOpen);
            setText(diffSeconds);
            if (diffSeconds >= timeToOpen)
            {
                // Switches the fill over to show score progress instead of time.
                SetBoxAvailable();
            }
            if (_currentScore >= _necessaryScore)
            {
                SetBoxOpenable();
            }
        }
        else
        {
            _scoreText.text = _currentScore + "/" + _necessaryScore;
        }
    }

    public void OpenDailyBox()
    {
        if (_currentScore < _necessaryScore)
        {
            return;
        }

        _bIsAvailable = false;
        _scoreText.gameObject.SetActive(true);
        _openImage.gameObject.SetActive(false);
        string temp = System.DateTime.Now.ToBinary().ToString(CultureInfo.InvariantCulture);
        PlayerPrefsData.SaveDailyBoxOpenTime(temp);
        // Reads the saved value back so the in-memory time matches what was stored.
        long temp2 = Convert.ToInt64(PlayerPrefsData.GetDailyBoxOpenTime());
        previousTime = DateTime.FromBinary(temp2);
        PlayerPrefsData.SaveDailyBoxScore(0);
        _currentScore = 0;
        openLoader.LoadCanvas(LoadOpenBoxCanvas.boxes.caja_diaria);
    }

    void setText(float seconds)
    {
        float countDown = timeToOpen - seconds;

        int hours = Mathf.FloorToInt(countDown / 3600);
        // Example: a countdown of 3725.4 gives 1 hour, then floor(125.4) = 125 and 125 / 60 = 2
        // minutes, then 3725 % 60 = 5 seconds, shown as 01:02:05.
        int minutes = Mathf.FloorToInt(countDown - (hours * 3600)) / 60;
        int secondsLeft = Mathf.FloorToInt(countDown) % 60;

        string sHours = hours < 10 ? "0" + hours.ToString("N0") : hours.ToString("N0");
        string sMinutes = minutes < 10 ? "0" + minutes.ToString("N0") : minutes.ToString("N0");
        string sSeconds = secondsLeft < 10 ? "0" + secondsLeft.ToString("N0") : secondsLeft.ToString("N0");

        _scoreText.text = sHours + ":" + sMinutes + ":" + sSeconds;
    }

    void SetBoxAvailable()
    {
        _bIsAvailable = true;
        _fillImage.fillAmount = (float)_currentScore / _necessaryScore;
    }

    void SetBoxOpenable()
    {
        _scoreText.gameObject.SetActive(false);
        _openImage.gameObject.SetActive(true);
        Animate();
    }

    public void AddScore(int qty = 1)
    {
        // Score counts only after the countdown ends and until the needed score is reached. The
        // sum is capped, so 9 plus 3 stores 10.
        if (!_bIsAvailable || _currentScore >= _necessaryScore)
        {
            return;
        }

        _currentScore += qty;
        _currentScore = Mathf.Min(_currentScore, _necessaryScore);
        PlayerPrefsData.SaveDailyBoxScore(_currentScore);
        _scoreText.text = _currentScore + "/" + _necessaryScore;
        _fillImage.fillAmount = (float)_currentScore / _necessaryScore;
        if (_currentScore >= _necessaryScore)
        {
            SetBoxOpenable();
        }
    }

    void Animate()
    {
        // Grows the panel to 1.1 and back over 0.25 s each, then Reanimate repeats the pulse while
        // the open button is shown.
        LeanTween.scale(parentImage.rectTransform, Vector3.one * 1.1f, 0.25f).setOnComplete( ()=> {
            LeanTween.scale(parentImage.rectTransform, Vector3.one, 0.25f).setOnComplete(Reanimate);
        });
    }

    void Reanimate()
    {
        if (_openImage.gameObject.activeSelf) {
            Animate();
        }
    }
}
