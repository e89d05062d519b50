/*
 * Scene-side bridge to the persistent Iap object: it hands over this scene's box canvas loader,
 * shows the store prices, and forwards button presses to Iap as product ids.
 */
using UnityEngine;
using UnityEngine.UI;
public class IapHandler : MonoBehaviour
{
   Iap iapManager;
   [SerializeField] private LoadOpenBoxCanvas openLoader = default;

    void Awake(){
        // Requires a GameObject named "IAP" with an Iap component to exist when this Awake runs.
        iapManager=GameObject.Find("IAP").GetComponent<Iap>();
        iapManager.openLoader=openLoader;
        
        
        // Prices are copied once; if the store finishes initializing after this Awake, the labels
        // keep the values read now.
        coins300price.text=iapManager.coins300price;
        coins700price.text=iapManager.coins700price;
        coins2400price.text=iapManager.coins2400price;
        coins3300price.text=iapManager.coins3300price;
       
        blueBoxprice.text=iapManager.blueBoxprice;
        blackBoxprice.text= iapManager.blackBoxprice;


    }
    [SerializeField] private Text coins300price;
    [SerializeField] private Text coins700price;
    [SerializeField] private Text coins2400price;
    [SerializeField] private Text coins3300price;
    [SerializeField] private Text blueBoxprice;
    [SerializeField] private Text blackBoxprice;

    public void Purchase300()
    {
        iapManager.Purchase("300_coins");
    }
    public void Purchase700(){
        iapManager.Purchase("700_coins");
    }
    public void Purchase2400()
    {
        iapManager.Purchase("2400_coins");
    }
    public void Purchase3300()
    {
        iapManager.Purchase("3300_coins");
    }
    public void PurchaseBlue()
    {
        iapManager.Purchase("box_blue");
    }
    public void PurchaseBlack()
    {
        iapManager.Purchase("box_black");
    }
}
