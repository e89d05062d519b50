using Facebook.Unity;
using UnityEngine;

public class FacebookManager : MonoBehaviour
{
	void Awake()
	{
		// The SDK is initialised only once per run. Later Awakes, for example from reloaded
		// scenes, just log an activation.
		if (!FB.IsInitialized)
		{
			FB.Init(InitCallback, OnHideUnity);
		}
		else
		{
			// Already initialized, signal an app activation App Event
			FB.ActivateApp();
		}

		//Asegurarse de que las instancias de este script no se destruyen al cargar mas escenas
		DontDestroyOnLoad(gameObject);
	}

	private void InitCallback()
	{
		if (FB.IsInitialized)
		{
			// Signal an app activation App Event
			FB.ActivateApp();
		}
		else
		{
			Debug.Log("Failed to Initialize the Facebook SDK");
		}
	}

	/// <summary>
	/// Pauses the game while SDK UI covers it and restores it afterwards. This writes 0 or 1 over
	/// any other timeScale value.
	/// </summary>
	private void OnHideUnity(bool isGameShown)
	{
		if (!isGameShown){
			// Pause the game - we will need to hide
			Time.timeScale = 0;
		} else {
			// Resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}
}
