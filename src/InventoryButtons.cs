/*
 * Acts as a three-tab switch for the inventory screen: each public method shows one panel
 * (bottles, tables or backgrounds), hides the other two and sets each tab image to its on or off
 * sprite, so exactly one tab looks active.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryButtons : MonoBehaviour
{
    [Header("Bottles")]
    [SerializeField] private GameObject bottles;
    [SerializeField] private Image bottleImage;
    [SerializeField] private Sprite bottlesOnSprite;
    [SerializeField] private Sprite bottlesOffSprite;

    [Header("Tables")]
    [SerializeField] private GameObject tables;
    [SerializeField] private Image tableImage;
    [SerializeField] private Sprite tablesOnSprite;
    [SerializeField] private Sprite tablesOffSprite;

    [Header("Backgrounds")]
    [SerializeField] private GameObject backgrounds;
    [SerializeField] private Image backgroundImage;
    [SerializeField] private Sprite backgroundOnSprite;
    [SerializeField] private Sprite backgroundOffSprite;

    public void SwitchBottles()
    {
        // Each method sets all three sprites and all three panels, so the result never depends on
        // which tab was open before.
        bottleImage.sprite = bottlesOnSprite;
        tableImage.sprite = tablesOffSprite;
        backgroundImage.sprite = backgroundOffSprite;
        bottles.SetActive(true);
        tables.SetActive(false);
        backgrounds.SetActive(false);
    }

    public void SwitchTables()
    {
        bottleImage.sprite = bottlesOffSprite;
        tableImage.sprite = tablesOnSprite;
        backgroundImage.sprite = backgroundOffSprite;
        bottles.SetActive(false);
        tables.SetActive(true);
        backgrounds.SetActive(false);
    }

    public void SwitchBackgrounds()
    {
        bottleImage.sprite = bottlesOffSprite;
        tableImage.sprite = tablesOffSprite;
        backgroundImage.sprite = backgroundOnSprite;
        bottles.SetActive(false);
        tables.SetActive(false);
        backgrounds.SetActive(true);
    }
}
