using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Cross Ad System

/*
 * This script must be attached in all controllers (the ones wich have the same name that the scene they belong to)
 * because this script load the data from the server which is going to be showed in the exit dialog
 * i.e. the controller "Splash_Controller" (you can see the "Controllers" folder) has attached this script so in the splash scene the exit dialog will have this info
 */
using UnityEngine.SceneManagement;
//SI la conexión en estas es completa, en el EXITDIALOG contará con el interstitial para ese momento concreto,
//si recarga del GSD no tendremos interstitial, tendremos banners nada más
using UnityEngine.UI;

/// <summary>
/// Reads the cross-promotion text file, sets the splash and exit flags, and stores the interstitial
/// and banner lists in PlayerPrefs and in GlobalStateData.
/// </summary>
public class LoadCrossadSystem : MonoBehaviour
{

    /*
     * <p>In total we should have:</p>
     * <br> Splash Scene with an interstitial banner and an interstitial icon, and 2 buttons, S1, S2
     * <br> $MainMenuController$ with its exit dialog containing an interstitial icon, and 2 buttons, exit1 and exit2
     * <br> $GameController$ with its exit dialog containing an interstitial icon, and 2 buttons, exit1 and exit2
     * <br> Retry Interstitial with an interstitial banner and an interstitial icon, and 2 buttons, R1, R2
     * <br> Perdido Interstitial with an interstitial banner and an interstitial icon, and 2 buttons, P1, P2
     * 
     *In splash we get the 3 interstitials (banner and icon)
     *In mainmenucontroller we get the 3 interstitials in the dialog (exit)
     *In gamecontroller we get the 3 interstitials in the dialog (exit)
     *In retry we get the 1 interstitial cause the other 2 are permanent (banner and icon)
     *In perdido we get the 1 interstitial cause the other 2 are permanent (banner and icon)
     *
     */

    //This attribute is changed when the scene loaded is the same that one in the "Inspector" tab in unity
    public string packageName;



    //Icons of the referred apps and their respective buttons
    public SpriteRenderer icon1;
    public SpriteRenderer icon2;
    public SpriteRenderer icon3;

    //I will do this for exitDialog (the api doesn't let me to see if a var is null or not if this var is a reference)
    public Image eIcon1;
    public Image eIcon2;
    public Image eIcon3;

    //Also in the other scenes we're going to import a script that import data from teh GSD (global state data) and doing the
    //same that this script is going to do (getting the data from the server)
    public int sceneNumber;
    private bool splashhinter;
    private bool splashicons;
    private bool exiticons;
    private string sIcon1;
    private string sIcon2;
    private string sIcon3;

    private string referredAppIcon1;
    private string referredAppIcon2;
    private string referredAppIcon3;

    private string interstitial1;
    private string interstitial2;

    private string interstitial3;
    private string interstitial4;

    private string banner1;
    private string banner2;

    //Exit! with first dialog containing icons or without them (only if the exit dialog is visible)
    public GameObject exitDialogWithIcons;
    public GameObject exitDialogWithoutIcons;
    public GameObject startButton;


    public AdsManager adsManager;
    public GlobalStateData GSD;

    // Use this for initialization
    void Start ()
    {
        if(exitDialogWithIcons != null) exitDialogWithIcons.SetActive(false);
        if(exitDialogWithoutIcons != null) exitDialogWithoutIcons.SetActive(false);
        // StartCoroutine runs only up to the first yield. GSD and adsManager below are therefore
        // found before any parsing resumes on a later frame.
        StartCoroutine(downloadFileAndScan("http://config.adhost.example/promotion2.txt"));

        GSD = GameObject.Find("GSD").GetComponent<GlobalStateData>();
        adsManager = GameObject.Find("AdsManager").GetComponent<AdsManager>();
    }

    // Update is called once per frame
    void Update ()
    {
		// Escape opens the icon exit dialog only when exiticons came back true. Otherwise Escape
		// does nothing here.
		if (Input.GetKeyUp(KeyCode.Escape) && exiticons)
        {
                startButton.SetActive(false);
                exitDialogWithIcons.SetActive(true);
        }
	}

    //Needed to do the exit button but on the top center of the screen, pasted in the GSD to be loaded as soon as possible
    public void exitButtonClickedNo()
    {
        exitDialogWithIcons.SetActive(false);
        exitDialogWithoutIcons.SetActive(false);
        startButton.SetActive(true);
    }

    public void exitButtonClickedYes()
    {
        exitDialogWithIcons.SetActive(false);
        exitDialogWithoutIcons.SetActive(false);
        startButton.SetActive(true);
        Quit();
    }

    private void Quit()
    {
        // On Android, moveTaskToBack sends the app to the background instead of ending the
        // process. Other platforms call Application.Quit.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call<bool>("moveTaskToBack", true);

        }
        else
        {
            Application.Quit();
        }
    }


    //Downloads images from the "url"(full path needed) and show it in the "holder"
    IEnumerator downloadImg(string url, SpriteRenderer holder, string referredApp, Image exitIcon)
    {
        // The 1x1 texture is a placeholder. LoadImageIntoTexture resizes it to the downloaded
        // image.
        Texture2D texture = new Texture2D(1, 1); //Creating Empty texture
        WWW www = new WWW(url); //Sets up www server where your image is found
        yield return www; //Waiting the server's response
        www.LoadImageIntoTexture(texture); //when we received what we need, set what we received to the empty texture
        www.Dispose();
        Sprite image = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)); //Supports texture2D to sprite conversion
        holder.sprite = image; //Displays Sprite to RenderImage specified
        // The holder and the exit icon share one sprite and one store link, so both need a
        // WebLauncher component.
        holder.GetComponent<WebLauncher>().URL = "market://details?id="+referredApp;
        exitIcon.sprite = image;
        exitIcon.GetComponent<WebLauncher>().URL = "market://details?id=" + referredApp;
    }

    //Gets all the data from the server, both generic and specific info, downloading images if the server tell it
    IEnumerator downloadFileAndScan(string url)
    {
        //Setup up the needed www string
        WWW www = new WWW(url);

        //Waiting for the server's response
        yield return www;


        Debug.Log(www.text);

        //First i'll get the generic info
        getDataWithGenericInfo(www.text);

        //Then i'll get the specific info if the data wasn't recovered
        getDataWithSpecificInfo(www.text);
        www.Dispose();
        adsManager.loadCrossadSystemData();

        // splashhinter loads scene sceneNumber only once per run. The flag is still set after
        // LoadScene, because the load takes effect at the end of the frame.
        if (!GlobalStateData.Instance.interstitialShown && splashhinter)
        {
            SceneManager.LoadScene(sceneNumber);
            GlobalStateData.Instance.interstitialShown = true;
        }
        
        // Icons download only when splashicons is true. Each icon also needs its matching eIcon
        // assigned.
        if (splashicons)
        {
            Debug.Log("STARTING DOWNLOAD OF IMAGES");
            if (icon1 != null)StartCoroutine(downloadImg("http://images.adhost.example/"+sIcon1+".png", icon1, referredAppIcon1, eIcon1));
            if (icon2 != null) StartCoroutine(downloadImg("http://images.adhost.example/" + sIcon2 + ".png", icon2, referredAppIcon2, eIcon2));
            if (icon3 != null) StartCoroutine(downloadImg("http://images.adhost.example/" + sIcon3 + ".png", icon3, referredAppIcon3, eIcon3));
        }
    }


    //Just to evaluate what string are we going to give the values (true or false) to the objects
    bool str2bool(string str)
    {
        // Exact, case-sensitive match, so "True" or a value ending in a carriage return reads as
        // false.
        bool res = false;
        if (str.Equals("true")) res = true;
        return res;
    }


    //Gets the specific info of an app and changes the PlayerPrefs with this info
    void getDataWithSpecificInfo(string file)
    {
        //By default we're going to use the generic info, if there's specific info for this app
        //we'll get it and it will overwrite the previous values

        //First, divide the file in lines
        string[] lines = file.Split('\n');

        //Pasamos las líneas de información genérica que no nos interesan en este caso
        int count = 4;
        int total = lines.Length;

        bool fin = count >= total;

        while (!fin)
        {
            // Only one empty line is skipped per pass.
            if (lines[count].Equals(string.Empty))
            {
                count++;
            }

            fin = count >= total;

            if (fin) break;

            // Exact match on the whole line. On a match, the lines after the name are parsed again
            // and overwrite the generic values.
            if (packageName.Equals(lines[count]))
            {
                //Nos quedamos con el resto de la información genérica
                getDataWithGenericInfo(removeLinesFromStr(file, count+1));
                break;
            }
            else
            {
                count += 5;

                fin = count >= total;
            }
        }


    }

    /// <summary>
    /// Returns every line from index lines onward, each ending in '\n'. If the text has lines or
    /// fewer lines, the result is empty.
    /// </summary>
    string removeLinesFromStr(string str, int lines)
    {
        //First, divide the file in lines
        string[] linesFile = str.Split('\n');
        string res = string.Empty;

        if (linesFile.Length >= lines)
        {
            for (int i = lines; i < linesFile.Length; i++)
            {
                res += linesFile[i]+"\n";
            }
        }

        return res;
    }

    void getDataWithGenericInfo(string file)
    {
        //First, divide the file in lines
        string[] lines = file.Split('\n');

        //In this string, the num variable deppends in index of the file this will be the position in file - n - 1
        //Get the data from the content that we're using
        if (lines.Length >= 4)
        {
            //the filesplit in 3 parts depends in two '-' separators in every row or line
            //this are the booleans
            string[] boolsStr = lines[0].Split('-');
            if (boolsStr.Length == 3)
            {
                string splashIconStr = boolsStr[0];
                Debug.Log("Configuring first line "+splashIconStr);
                string splashInterStr = boolsStr[1];
                Debug.Log("Configuring first line " + splashInterStr);
                string exitIconStr = boolsStr[2];
                Debug.Log("Configuring first line "+exitIconStr);

                //Ahora separamos los booleanos para tener su valor
                string[] splashIconParts = splashIconStr.Split('_');
                string[] splashInterParts = splashInterStr.Split('_');
                string[] exitIconParts = exitIconStr.Split('_');

                if (splashIconParts.Length == 2) splashicons = str2bool(splashIconParts[1]);
                if (splashInterParts.Length == 2) splashhinter = str2bool(splashInterParts[1]);
                if (exitIconParts.Length == 2) exiticons = str2bool(exitIconParts[1]);
                Debug.Log("splashinter " + splashhinter + "-splashicon "+ splashicons + "-exiticons"+exiticons);
            }
            else
            {
                splashhinter = false;
                splashicons = false;
                exiticons = false;
            }
            
            //This are a urlstrings for the things we need when this fields are valid
            string[] referredApps = lines[1].Split('-');
            if (referredApps.Length == 3)
            {
                string referredAppIcon1Str = referredApps[0];
                Debug.Log("Configuring second line " + referredAppIcon1Str);
                string referredAppIcon2Str = referredApps[1];
                Debug.Log("Configuring second line " + referredAppIcon2Str);
                string referredAppIcon3Str = referredApps[2];
                Debug.Log("Configuring second line " + referredAppIcon3Str);

                referredAppIcon1 = referredAppIcon1Str;
                referredAppIcon2 = referredAppIcon2Str;
                referredAppIcon3 = referredAppIcon3Str;

                Debug.Log("App1 " + referredAppIcon1 + "-App2 " + referredAppIcon2 + "-App3" + referredAppIcon3);
            }
            else
            {
                //If it's any problem with this values we dont have any referred apps
                referredAppIcon1 = string.Empty;
                referredAppIcon2 = string.Empty;
                referredAppIcon3 = string.Empty;
            }
            //Este son los nombres de los jpgs
            string[] staticJPG = lines[2].Split('-');
            // The first name is skipped here. Icons 1 to 3 come from positions 1 to 3.
            if (staticJPG.Length == 4)
            {
                string staticBannerFileStr = staticJPG[0];
                Debug.Log("Configuring third line " + staticBannerFileStr);
                string splashIconFileStr = staticJPG[1];
                Debug.Log("Configuring third line " + splashIconFileStr);
                string splashInterFileStr = staticJPG[2];
                Debug.Log("Configuring third line "+ splashInterFileStr);
                string exitIconFileStr = staticJPG[3];
                Debug.Log("Configuring third line " + exitIconFileStr);

                //Pasamos los strings de nombre de archivo JPG
                sIcon1 = splashIconFileStr;
                sIcon2 = splashInterFileStr;
                sIcon3 = exitIconFileStr;

                Debug.Log("Icon1 " + sIcon1 + "-Icon2 " + sIcon2 + "-Icon3" + sIcon3);
            }
            else
            {
                //If it's any problem with this values we dont have any referred apps
                sIcon1 = string.Empty;
                sIcon2 = string.Empty;
                sIcon3 = string.Empty;
            }

            // Example: "x-y/p-q-r" gives two interstitials and three banners. An empty side still
            // counts as one empty entry.
            string[] cin = lines[3].Split('/');
            if (cin.Length == 2)
            {
                string crossinters = cin[0];
                string crossbanners = cin[1];
                // 3 Splash, retry, and perdido

                string[] cinters = crossinters.Split('-');

                PlayerPrefs.SetInt("interstitial_Length", cinters.Length);
                GSD.inters = cinters.Length;
                GSD.inters_str = new string[cinters.Length];
                Debug.Log("Interstitials from server: " + cinters.Length);

                for (int i = 0; i < cinters.Length; i++)
                {
                    Debug.Log("Inter nº" + i + ": " + cinters[i]);
                    PlayerPrefs.SetString("interstitial_" + i, cinters[i]);
                    GSD.inters_str[i] = cinters[i];
                }

                //1 control + 2 splash + 2 exit + retry + final
                string[] banners = crossbanners.Split('-');

                Debug.Log("Banner from server: " + banners.Length);

                GSD.banners = banners.Length;
                GSD.banners_str = new string[banners.Length];

                PlayerPrefs.SetInt("banner_Length", banners.Length);
                for (int i = 0; i < banners.Length; i++)
                {
                    Debug.Log("Banner nº" + i + ": " + banners[i]);
                    PlayerPrefs.SetString("banner_" + i, banners[i]);
                    GSD.banners_str[i] = banners[i];
                }
            }
            else
            {
                // Only the PlayerPrefs lengths are zeroed. The GSD arrays keep whatever they held
                // before.
                PlayerPrefs.SetInt("interstitial_Length", 0);
                PlayerPrefs.SetInt("banner_Length", 0);
            }
        }
        
    }

    void OnMouseDown()
    {
        Debug.Log("Pressed left click, casting ray.");
    }


}
