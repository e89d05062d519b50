/*
 * An inventory entry for a table or background with a coin price: on Awake it shows the price,
 * marks itself selected if its name matches the saved choice, and unlocks if ItemsController
 * records it as owned.
 */
using UnityEngine;
using UnityEngine.UI;

public class PriceItemData : ItemData
{
    [SerializeField] private Text _priceText;
    [SerializeField] private int price;
    public bool BIsTable;

    private void Awake()
    {
        CheckSelected();
        // Overrides the inspector price, e.g. id 4 costs 100 + 25 × 4 = 200.
        price = 100 + 25 * id;
        _priceText.text = price.ToString();

        // BIsTable decides which owned list, and which saved selection, this entry is checked
        // against.
        if (BIsTable)
        {
            if (ItemsController.GetTable(id) == 1)
            {
                UnlockItem();
            }
        }
        else
        {
            if (ItemsController.GetBackground(id) == 1)
            {
                UnlockItem();
            }
        }
    }

    public int GetPrice()
    {
        return price;
    }

    private void CheckSelected()
    {
        if (BIsTable)
        {
            if (PlayerPrefsData.GetTable() == _name)
            {
                EnableSelection();
            }
            else
            {
                DisableSelection();
            }
        }
        else
        {
            if (PlayerPrefsData.GetBackground() == _name)
            {
                EnableSelection();
            }
            else
            {
                DisableSelection();
            }
        }
    }
}
