/*
 * Sets the bottle, table and background sprites in Awake from names saved in player prefs. It
 * loads them from Resources subfolders and uses a default name when none is saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadSprites : MonoBehaviour
{
    [SerializeField] private SpriteRenderer _bottleSprite;
    [SerializeField] private Image _tableSprite;
    [SerializeField] private Image _backgroundSprite;

    private void LoadBottle()
    {
        PlayerPrefsData.BottleData bottleData = PlayerPrefsData.GetBottleData();
        string bottlePath = bottleData.Name == string.Empty ? "agua" : bottleData.Name;
        // Resources.Load returns null if no sprite exists at that path, which leaves the renderer
        // without a sprite.
        Sprite bottle = Resources.Load<Sprite>("botellas/" + bottlePath);
        _bottleSprite.sprite = bottle;
    }

    private void LoadTable()
    {
        string tablePath = PlayerPrefsData.GetTable() == string.Empty ? "mesa_01" : PlayerPrefsData.GetTable();
        Sprite table = Resources.Load<Sprite>("tables/" + tablePath);
        _tableSprite.sprite = table;
    }

    private void LoadBackground()
    {
        string backgroundPath = PlayerPrefsData.GetBackground() == string.Empty ? "fondo_01" : PlayerPrefsData.GetBackground();
        Sprite background = Resources.Load<Sprite>("backgrounds/" + backgroundPath);
        _backgroundSprite.sprite = background;
    }

    /// <summary>
    /// Runs in Awake so the sprites are set before Start methods, such as AdaptBottleCollider's,
    /// read sprite bounds.
    /// </summary>
    private void Awake()
    {
        LoadBottle();
        LoadTable();
        LoadBackground();
    }
}
