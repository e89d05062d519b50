/*
 * Plays a random frame-array animation on a RawImage while a sound plays. PlayGif shows the canvas
 * and picks one of eight arrays. Update steps through the frames by elapsed time, and once
 * SoundsManager reports nothing playing, StopGif hides the canvas and stops playback. Instance is
 * set in Awake so other scripts, such as ThrowBottle, can reach it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GifsController : MonoBehaviour
{
    public static GifsController Instance;
    [SerializeField] private Texture2D[] gif1;
    [SerializeField] private Texture2D[] gif2;
    [SerializeField] private Texture2D[] gif3;
    [SerializeField] private Texture2D[] gif4;
    [SerializeField] private Texture2D[] gif5;
    [SerializeField] private Texture2D[] gif6;
    [SerializeField] private Texture2D[] gif7;
    [SerializeField] private Texture2D[] gif8;
    private Texture2D[] playingGif;
    private int gifcount = 8;
    [SerializeField] private int fps = 12;
    private int index = 0;
    private float cumulativeTime = 0;
    [SerializeField] private RawImage player;
    private bool playing = false;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (!playing)
        {
            return;
        }

        cumulativeTime += Time.deltaTime;

        // The frame follows elapsed time, not frame count: at 12 fps after 1.3 s, 15.6 truncates
        // to 15, which wraps to 5 in a 10-frame array.
        index = ((int)(cumulativeTime * fps)) % playingGif.Length;

        player.texture = playingGif[index];

        if (!SoundsManager.Instance.IsPlaying()) {
            StopGif();
        }
    }

    public void PlayGif(int gif = 0)
    {
        GetComponent<Canvas>().enabled = true;
        playing = true;
        index = 0;
        cumulativeTime = 0;
        // Random.Range with ints excludes its upper bound, so this yields 1 to 8.
        gif = Random.Range(1, gifcount + 1);
        switch (gif)
        {
            case 1:
                playingGif = gif1;
                // Each array needs at least one frame, because its first frame is shown at once.
                player.texture = gif1[0];
                break;
            case 2:
                playingGif = gif2;
                player.texture = gif2[0];
                break;
            case 3:
                playingGif = gif3;
                player.texture = gif3[0];
                break;
            case 4:
                playingGif = gif4;
                player.texture = gif4[0];
                break;
            case 5:
                playingGif = gif5;
                player.texture = gif5[0];
                break;
            case 6:
                playingGif = gif6;
                player.texture = gif6[0];
                break;
            case 7:
                playingGif = gif7;
                player.texture = gif7[0];
                break;
            case 8:
                playingGif = gif8;
                player.texture = gif8[0];
                break;
            default:
                playingGif = gif1;
                player.texture = gif1[0];
                break;
        }
    }

    public void StopGif()
    {
        GetComponent<Canvas>().enabled = false;
        playing = false;
        // Stopping the animation also stops the sound.
        SoundsManager.Instance.StopPlay();
    }
}
