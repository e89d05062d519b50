/*
 * Runs a reward box that opens on a timer alone. Update counts from the saved open time, filling
 * the image and showing the time left. When the countdown ends the box becomes available and
 * pulses. OpenPeriodicBox then saves a new open time, restarts the countdown and shows the opening
 * canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Globalization;
using Facebook.Unity;

public class PeriodicBoxManager : MonoBehaviour
{
    private DateTime previousTime = new DateTime();
    [SerializeField] private Text timeText;
    [SerializeField] private Image openImage;
    [SerializeField] private Image fillImage;
    [SerializeField] private Image parentImage;
    [SerializeField] private LoadOpenBoxCanvas openLoader;
    private bool _bIsAvailable;
    /// <summary>
    /// 35999 seconds, shown as 09:59:59 at zero elapsed.
    /// </summary>
    float timeToOpen = 35999f;

    void Awake()
    {
        if (PlayerPrefsData.GetPeriodicBoxOpenTime() == string.Empty)
        {
            // With no saved time the default DateTime is far in the past, so the box is available
            // on the first frame.
            previousTime = new DateTime();
        }
        else
        {
            long temp = Convert.ToInt64(PlayerPrefsData.GetPeriodicBoxOpenTime());
            previousTime = DateTime.FromBinary(temp);
        }
    }

    void Update()
    {
        if (!_bIsAvailable)
        {
            TimeSpan diff = DateTime.Now.Subtract(previousTime);
            float diffSeconds = (float)(diff.TotalSeconds);
            fillImage.fillAmount = diffSeconds / (timeToOpen);
            setText(diffSeconds);
            if (diffSeconds >= timeToOpen)
            {
                SetBoxAvailable();
            }
        }
    }

    public void OpenPeriodicBox()
    {
        // Presses before the countdown ends do nothing.
        if (!_bIsAvailable)
        {
            return;
        }

        _bIsAvailable = false;
        timeText.gameObject.SetActive(true);
        openImage.gameObject.SetActive(false);
        string temp = System.DateTime.Now.ToBinary().ToString(CultureInfo.InvariantCulture);
        PlayerPrefsData.SavePeriodicBoxOpenTime(temp);
        // Reading the stored value back keeps the in-memory time equal to the saved one.
        long temp2 = Convert.ToInt64(PlayerPrefsData.GetPeriodicBoxOpenTime());
        previousTime = DateTime.FromBinary(temp2);
        openLoader.LoadCanvas(LoadOpenBoxCanvas.boxes.caja_periodica);
    }

    void setText(float seconds)
    {
        float countDown = timeToOpen - seconds;

        int hours = Mathf.FloorToInt(countDown / 3600);
        int minutes = Mathf.FloorToInt(countDown - (hours * 3600)) / 60;
        // Example: 59.9 s left gives 0 hours, 0 minutes and 59 seconds, shown as 00:00:59.
        int secondsLeft = Mathf.FloorToInt(countDown) % 60;

        string sHours = hours < 10 ? "0" + hours.ToString("N0") : hours.ToString("N0");
        string sMinutes = minutes < 10 ? "0" + minutes.ToString("N0") : minutes.ToString("N0");
        string sSeconds = secondsLeft < 10 ? "0" + secondsLeft.ToString("N0") : secondsLeft.ToString("N0");

        timeText.text = sHours + ":" + sMinutes + ":" + sSeconds;
    }

    void SetBoxAvailable()
    {
        _bIsAvailable = true;
        // Swaps the countdown text for the open button.
        timeText.gameObject.SetActive(false);
        openImage.gameObject.SetActive(true);
        Animate();
    }

    void Animate()
    {
        LeanTween.scale(parentImage.rectTransform, Vector3.one * 1.1f, 0.25f).setOnComplete( ()=> {
            LeanTween.scale(parentImage.rectTransform, Vector3.one, 0.25f).setOnComplete(Reanimate);
        });
    }

    void Reanimate()
    {
        // The pulse loop ends once the box is opened and the flag clears; a pulse already running
        // still finishes.
        if (_bIsAvailable)
        {
            Animate();
        }
    }
}
