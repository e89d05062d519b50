using UnityEngine;

/// <summary>
/// Shows a short message to the player: an Android toast on the activity's UI thread, or a log
/// line on other platforms.
/// </summary>
public class ToastMessage : MonoBehaviour
{
    public void showToastOnUiThread(string toastString)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                AndroidJavaObject context = activity.Call<AndroidJavaObject>("getApplicationContext");
                AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
                AndroidJavaObject message = new AndroidJavaObject("java.lang.String", toastString);
                AndroidJavaObject toast = toastClass.CallStatic<AndroidJavaObject>("makeText", context, message, toastClass.GetStatic<int>("LENGTH_SHORT"));
                toast.Call("show");
            }));
        }
        else
        {
            Debug.Log(toastString);
        }
    }
}
