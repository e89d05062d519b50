using UnityEngine;

//Cross Ad system

public class GlobalStateData : MonoBehaviour {
    //It's the same as doing (GSDInstance.interstitialShown, where gSDInstance is a reference to the object)
    public static GlobalStateData Instance;
    public bool interstitialShown;
    // INTERSTITIAL & BANNERS
    public int banners;
    public int inters;
    public string[] banners_str;
    public string[] inters_str;
    public bool filled;


    /// <summary>
    /// The first instance survives scene loads and becomes Instance. Copies that come back with a
    /// reloaded scene destroy themselves, so the data persists for the whole run.
    /// </summary>
    private void Awake()
    {
        //If this is the first time, instantiate the object and save it on Instance
        if (Instance == null)
        {
            DontDestroyOnLoad(this);
            Instance = this;
            // Reset only when the first instance is created, so the splash interstitial can be
            // shown once per run.
            interstitialShown = false;
        }
        //If this is not the first instance of GlobalStateData, destroy the gameObject
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }
}
