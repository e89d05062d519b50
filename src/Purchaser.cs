/*
 * Standalone Unity IAP listener that registers the same coin and box products, shows their
 * localized prices in UI Text fields, and pays out directly through CoinsController and
 * LoadOpenBoxCanvas. A Buy method starts a purchase through BuyProductID, and the store answers
 * later through ProcessPurchase or OnPurchaseFailed. The colour of checkImage traces each stage:
 * yellow on a button press, green when the purchase is sent, gray after initialization, blue on a
 * granted product, red on a lookup or purchase failure, and magenta on an initialization failure.
 * The blue, red and magenta colours are reset to white half a second later.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class Purchaser : MonoBehaviour, IStoreListener
{
    [SerializeField] private Text coins300price;
    [SerializeField] private Text coins700price;
    [SerializeField] private Text coins2400price;
    [SerializeField] private Text coins3300price;
    [SerializeField] private Text blueBoxprice;
    [SerializeField] private Text blackBoxprice;
    [SerializeField]private CoinsController coinsController=default;
    [SerializeField] private LoadOpenBoxCanvas openLoader = default;


    /// <summary>
    /// Static, so every Purchaser shares one store connection, and a new instance's Start skips
    /// initialization while the controller is still set.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    public const string coins300        = "300_coins";
    public const string coins700        = "700_coins";
    public const string coins2400         = "2400_coins";
    public const string coins3300       = "3300_coins";

    public const string redBox          = "box_red";
    public const string greenBox        = "box_green";
    public const string blueBox         = "box_blue";
    public const string blackBox        = "box_black";
    
    /// <summary>
    /// Status indicator whose colour the Buy methods and store callbacks set, so it must be
    /// assigned.
    /// </summary>
    public Image checkImage;
    

    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
        
        
    }


    public void InitializePurchasing()
    {
        // Returning early keeps a second instance from calling Initialize while the static
        // references are set.
        if (IsInitialized()) { return; }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        
        builder.AddProduct(coins300, ProductType.Consumable);
        builder.AddProduct(coins700, ProductType.Consumable);
        builder.AddProduct(coins2400, ProductType.Consumable);
        builder.AddProduct(coins3300, ProductType.Consumable);
        // consumable non-coin items---- such as boxes
        builder.AddProduct(redBox, ProductType.Consumable);
        builder.AddProduct(greenBox, ProductType.Consumable);
        builder.AddProduct(blueBox, ProductType.Consumable);
        builder.AddProduct(blackBox, ProductType.Consumable);

        // Asynchronous; the store later calls OnInitialized or OnInitializeFailed on this object.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }



    public void Buy300()
    {
        // Yellow marks the button press; BuyProductID then turns it green or red, except when
        // purchasing is not initialized, where it stays yellow.
        checkImage.color=Color.yellow;
        BuyProductID(coins300);
    }
    public void Buy700()
    {
        checkImage.color=Color.yellow;
        BuyProductID(coins700);
    }
    public void Buy2400()
    {
        checkImage.color=Color.yellow;
        BuyProductID(coins2400);
    }
    public void Buy3300()
    {
        checkImage.color=Color.yellow;
        BuyProductID(coins3300);
    }
    public void BuyRed(){
        checkImage.color=Color.yellow;
        BuyProductID(redBox);
    }
     public void BuyGreen(){
           checkImage.color=Color.yellow;
        BuyProductID(greenBox);
    }
    public void BuyBlue(){
        checkImage.color=Color.yellow;
        BuyProductID(blueBox);
    }
    public void BuyBlack(){
       checkImage.color=Color.yellow;
        BuyProductID(blackBox);
    }
    /// <summary>
    /// Called by name through Invoke, so the string passed to Invoke must be kept in step with this
    /// method's name.
    /// </summary>
    private void ResetImage(){
        checkImage.color=Color.white;
    }

    /// <summary>
    /// The product must be both registered (non-null) and availableToPurchase on this device's
    /// store; otherwise the image flashes red and nothing is sent.
    /// </summary>
    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                // Green means the request was handed to the store; the result arrives later in
                // ProcessPurchase or OnPurchaseFailed.
                checkImage.color=Color.green;
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                checkImage.color=Color.red;
                // Invoke waits 0.5 seconds of scaled game time before ResetImage runs.
                Invoke("ResetImage",0.5f);
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }




    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Gray signals that the store is ready.
        checkImage.color=Color.gray;
        Debug.Log("OnInitialized: PASS");

        // Overall store
        m_StoreController = controller;
        // store-specific extensions
        m_StoreExtensionProvider = extensions;
        
         // Each label gets the store's localized price with a euro sign appended; the blue and
         // black boxes are the only boxes given a label.
         coins300price.text= m_StoreController.products.WithID(coins300).metadata.localizedPrice.ToString()+"€";
         coins700price.text= m_StoreController.products.WithID(coins700).metadata.localizedPrice.ToString()+"€";
         coins2400price.text=m_StoreController.products.WithID(coins2400).metadata.localizedPrice.ToString()+"€";
         coins3300price.text= m_StoreController.products.WithID(coins3300).metadata.localizedPrice.ToString()+"€";
        
         blueBoxprice.text=m_StoreController.products.WithID(blueBox).metadata.localizedPrice.ToString()+"€";
         blackBoxprice.text=m_StoreController.products.WithID(blackBox).metadata.localizedPrice.ToString()+"€";
    }



    /// <summary>
    /// Only flashes and logs; the static references stay null, so later Buy calls hit the
    /// not-initialized branch and leave the image yellow.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        checkImage.color=Color.magenta;
        Invoke("ResetImage",0.5f);
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Matches the purchased id by ordinal, case-sensitive comparison, grants the matching payout
    /// and flashes blue. It always returns Complete, including for an unrecognized id, so the store
    /// closes every transaction it sends here.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, coins300, StringComparison.Ordinal))
        {
            checkImage.color=Color.blue;
            Invoke("ResetImage",0.5f);
            // Coin amounts equal the number in the product id, so "2400_coins" adds 2400.
            coinsController.AddCoins(300);

        }
        else if (String.Equals(args.purchasedProduct.definition.id, coins700, StringComparison.Ordinal))
        {
             checkImage.color=Color.blue;
            Invoke("ResetImage",0.5f);
            coinsController.AddCoins(700);
            
        }
        else if (String.Equals(args.purchasedProduct.definition.id, coins2400, StringComparison.Ordinal))
        {
            checkImage.color=Color.blue;
            Invoke("ResetImage",0.5f);
            coinsController.AddCoins(2400);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, coins3300, StringComparison.Ordinal))
        {
            checkImage.color=Color.blue;
            Invoke("ResetImage",0.5f);
            coinsController.AddCoins(3300);
        }
         else if (String.Equals(args.purchasedProduct.definition.id, redBox, StringComparison.Ordinal))
        {
            checkImage.color=Color.blue;
            Invoke("ResetImage",0.5f);
            // Box products open the matching box canvas instead of adding coins.
            openLoader.LoadCanvas(LoadOpenBoxCanvas.boxes.caja_roja);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, greenBox, StringComparison.Ordinal))
        {
            checkImage.color=Color.blue;
            Invoke("ResetImage",0.5f);
            openLoader.LoadCanvas(LoadOpenBoxCanvas.boxes.caja_verde);
        }
         else if (String.Equals(args.purchasedProduct.definition.id, blueBox, StringComparison.Ordinal))
        {
           checkImage.color=Color.blue;
            Invoke("ResetImage",0.5f);
            openLoader.LoadCanvas(LoadOpenBoxCanvas.boxes.caja_azul);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, blackBox, StringComparison.Ordinal))
        {
            checkImage.color=Color.blue;
            Invoke("ResetImage",0.5f);
            openLoader.LoadCanvas(LoadOpenBoxCanvas.boxes.caja_negra);
        }else { 
            checkImage.color=Color.red;
            Invoke("ResetImage",0.5f);
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        return PurchaseProcessingResult.Complete;
    }



    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        checkImage.color=Color.red;
        Invoke("ResetImage",0.5f);
        // Logs the store-specific id, which can differ from the generic id used everywhere else
        // here.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",product.definition.storeSpecificId, failureReason));
    }
    void OnDestroy()
    {
        // Only the controller is cleared, which is enough to make IsInitialized false, so the next
        // Purchaser's Start initializes again.
        m_StoreController=null;
    	Debug.Log("Bye bye");
    }
}
