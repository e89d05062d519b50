using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;
public class LoadInterstitialAD : MonoBehaviour
{

    public string packageName;

    //Icons of the referred apps and their respective buttons
    public SpriteRenderer interstitial;

    private bool splashhinter;
    private bool splashicons;
    private bool exiticons;
    private string sInter;
    private string sIcon1;
    private string sIcon2;
    private string sIcon3;

    private string referredAppIcon1;
    private string referredAppIcon2;
    private string referredAppIcon3;

    // Use this for initialization
    void Start()
    {
        // The banner image is downloaded only after the whole file has been parsed.
        StartCoroutine(downloadFileAndScan("http://config.adhost.example/promotion2.txt"));
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape always goes back to SplashScene by name, whatever the flags say.
            SceneManager.LoadScene("SplashScene");
        }
    }

    //Gets all the data from the server, both generic and specific info, downloading www if the server tell it
    IEnumerator downloadFileAndScan(string url)
    {
        //Setup up the needed www string
        WWW www = new WWW(url);

        //Waiting for the server's response
        yield return www;


        Debug.Log("WOLOLO");
        Debug.Log(www.text);

        //First i'll get the generic info
        getDataWithGenericInfo(www.text);

        //Then i'll get the specific info if the data wasn't recovered
        getDataWithSpecificInfo(www.text);
        www.Dispose();

        //We config the object wich represents the banner
        StartCoroutine(downloadImg("http://images.adhost.example/" + sInter + ".jpg", interstitial, referredAppIcon1));
    }

    //Downloads www from the "url"(full path needed) and show it in the "holder"
    IEnumerator downloadImg(string url, SpriteRenderer holder, string referredApp)
    {
        // The 1x1 texture is a placeholder that LoadImageIntoTexture resizes to the downloaded
        // image.
        Texture2D texture = new Texture2D(1, 1); //Creating Empty texture
        WWW www = new WWW(url); //Sets up www server where your image is found
        yield return www; //Waiting the server's response
        www.LoadImageIntoTexture(texture); //when we received what we need, set what we received to the empty texture
        www.Dispose();
        Sprite image = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)); //Supports texture2D to sprite conversion
        holder.sprite = image; //Displays Sprite to RenderImage specified
        holder.GetComponent<WebLauncher>().URL = "market://details?id=" + referredApp;
    }

    //Just to evaluate what string are we going to give the values (true or false) to the objects
    bool str2bool(string str)
    {
        // Exact, case-sensitive match, so "True" or a trailing carriage return gives false.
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
        // Blocks are stepped five lines apart, even though the generic parse here needs only three
        // of the four data lines.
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

            if (packageName.Equals(lines[count]))
            {
                //Nos quedamos con el resto de la información genérica
                getDataWithGenericInfo(removeLinesFromStr(file, count + 1));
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
    /// Returns lines from index lines onward, each with '\n'. If there are lines or fewer lines,
    /// the result is empty.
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
                res += linesFile[i] + "\n";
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
        if (lines.Length >= 3)
        {
            //the filesplit in 3 parts depends in two '-' separators in every row or line
            //this are the booleans
            string[] boolsStr = lines[0].Split('-');
            if (boolsStr.Length == 3)
            {
                string splashIconStr = boolsStr[0];
                Debug.Log("Configuring first line " + splashIconStr);
                string splashInterStr = boolsStr[1];
                Debug.Log("Configuring first line " + splashInterStr);
                string exitIconStr = boolsStr[2];
                Debug.Log("Configuring first line " + exitIconStr);

                //Ahora separamos los booleanos para tener su valor
                string[] splashIconParts = splashIconStr.Split('_');
                string[] splashInterParts = splashInterStr.Split('_');
                string[] exitIconParts = exitIconStr.Split('_');

                if (splashIconParts.Length == 2) splashicons = str2bool(splashIconParts[1]);
                if (splashInterParts.Length == 2) splashhinter = str2bool(splashInterParts[1]);
                if (exitIconParts.Length == 2) exiticons = str2bool(exitIconParts[1]);
                Debug.Log("splashinter " + splashhinter + "-splashicon " + splashicons + "-exiticons" + exiticons);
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
            // Position 0 is the image this class shows, stored as sInter and fetched as a .jpg.
            if (staticJPG.Length == 4)
            {
                string staticBannerFileStr = staticJPG[0];
                Debug.Log("Configuring third line " + staticBannerFileStr);
                string splashIconFileStr = staticJPG[1];
                Debug.Log("Configuring third line " + splashIconFileStr);
                string splashInterFileStr = staticJPG[2];
                Debug.Log("Configuring third line " + splashInterFileStr);
                string exitIconFileStr = staticJPG[3];
                Debug.Log("Configuring third line " + exitIconFileStr);

                //Pasamos los strings de nombre de archivo JPG
                sInter = staticBannerFileStr;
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
        }
    }
}
