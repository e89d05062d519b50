/*
 * Spends in-game coins on loot boxes. Each Buy method compares the given price with the
 * CoinsController balance. If the price is too high it shows a toast; otherwise it deducts the
 * coins and asks LoadOpenBoxCanvas to open the matching box canvas. The five methods differ only
 * in the box enum value they pass.
 */
using UnityEngine;
using UnityEngine.UI;
public class BuyManager : MonoBehaviour
{
    [SerializeField] private LoadOpenBoxCanvas openLoader = default;
    [SerializeField] private CoinsController coinsController=default;
    /// <summary>
    /// Looked up by object name in Start, so the scene needs an active object named "Toaster"
    /// carrying a ToastMessage before any Buy call.
    /// </summary>
    private ToastMessage toaster;

// Start is called before the first frame update
    void Start()
    {
     toaster=GameObject.Find("Toaster").GetComponent<ToastMessage>();   
    }


    public void BuyYellowBox(int price)
   {
       // Only a strictly larger price is refused: with 500 coins, a price of 500 passes and leaves
       // a balance of 0.
       if(price>coinsController.GetCoins()){
        toaster.showToastOnUiThread("Not enough coins. Purchase coins to buy this item");
        
       }else
       {
           coinsController.UseCoins(price);
           openLoader.LoadCanvas(LoadOpenBoxCanvas.boxes.caja_amarilla);
       }
   }
   public void BuyRedBox(int price)
   {
       if(price>coinsController.GetCoins()){
        toaster.showToastOnUiThread("Not enough coins. Purchase coins to buy this item");
        
       }else
       {
           coinsController.UseCoins(price);
           openLoader.LoadCanvas(LoadOpenBoxCanvas.boxes.caja_roja);
       }
   }
   public void BuyGreenBox(int price)
   {
       if(price>coinsController.GetCoins()){
        toaster.showToastOnUiThread("Not enough coins. Purchase coins to buy this item");
        
       }else
       {
           coinsController.UseCoins(price);
           openLoader.LoadCanvas(LoadOpenBoxCanvas.boxes.caja_verde);
       }
   }
   public void BuyBlueBox(int price)
   {
       if(price>coinsController.GetCoins()){
        toaster.showToastOnUiThread("Not enough coins. Purchase coins to buy this item");
        
       }else
       {
           coinsController.UseCoins(price);
           openLoader.LoadCanvas(LoadOpenBoxCanvas.boxes.caja_azul);
       }
   }
   public void BuyBlackBox(int price)
   {
       if(price>coinsController.GetCoins()){
        toaster.showToastOnUiThread("Not enough coins. Purchase coins to buy this item");
        
       }else
       {
           coinsController.UseCoins(price);
           openLoader.LoadCanvas(LoadOpenBoxCanvas.boxes.caja_negra);
       }
   }
}
