/*
 * Buys a table or background for coins: if the item is still locked and affordable, it is recorded
 * as owned in ItemsController, its price is deducted and it unlocks on screen; a locked item the
 * player cannot afford gets a toast instead.
 */
using UnityEngine;

public class BuyItem : MonoBehaviour
{
    [SerializeField] private CoinsController coins;

    private ToastMessage toaster;

    private void Start()
    {
        toaster = GameObject.Find("Toaster").GetComponent<ToastMessage>();

    }

    public void Buy(PriceItemData item)
    {
        if (!item.BIsUnlocked && item.GetPrice() > coins.GetCoins())
        {
            toaster.showToastOnUiThread("Not enough coins. Purchase coins to buy this item");
        }
        // Owned items and items the player cannot afford stop here, and owned items return without
        // any toast.
        if (item.GetPrice() > coins.GetCoins() || item.BIsUnlocked) return;
        if (item.BIsTable)
        {
            ItemsController.AddTable(item.GetId());
        }
        else
        {
            ItemsController.AddBackground(item.GetId());
        }
        coins.UseCoins(item.GetPrice());
        item.UnlockItem();
    }
}
