/*
 * Concrete IAP handler that persists across scenes and turns consumable purchases into coins or an
 * opened box.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class Iap : IapBase
{

    /// <summary>
    /// Set by IapHandler.Awake from its own scene, so box payouts open the canvas of whichever
    /// scene last assigned it.
    /// </summary>
    public LoadOpenBoxCanvas openLoader;
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
    /// <summary>
    /// Maps a product id to its payout; coin packs add the amount named in the id, so "700_coins"
    /// adds 700 through the static CoinsController.AddCoin.
    /// </summary>
    protected override void SuccessCONSUMABLE(string code)
    {
        Debug.Log("IAP    SuccessWithCode " + code);

        if (code.Equals(coins300))
        {
            CoinsController.AddCoin(300);
        }
        else if (code.Equals(coins700))
        {
            CoinsController.AddCoin(700);
        }
        else if (code.Equals(coins2400))
        {
            CoinsController.AddCoin(2400);
        }
        else if (code.Equals(coins3300))
        {
            CoinsController.AddCoin(3300);
        }
        else if (code.Equals(blueBox))
        {
            openLoader.LoadCanvas(LoadOpenBoxCanvas.boxes.caja_azul);
        }
        else if (code.Equals(blackBox))
        {
            openLoader.LoadCanvas(LoadOpenBoxCanvas.boxes.caja_negra);
        }
    }

    public void Purchase300()
    {
        Purchase(coins300);
    }
    public void Purchase700()
    {
        Purchase(coins700);
    }
    public void Purchase2400()
    {
        Purchase(coins2400);
    }
    public void Purchase3300()
    {
        Purchase(coins3300);
    }
    public void PurchaseBlue()
    {
        Purchase(blueBox);
    }
    public void PurchaseBlack()
    {
        Purchase(blackBox);
    }
}
