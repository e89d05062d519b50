/*
 * Wraps Unity IAP for a fixed set of coin packs and boxes, all registered as consumables, and
 * leaves the payout and the waiting panel to virtual methods that a subclass overrides. Purchase
 * shows the wait panel and starts a store purchase. The store answers later through
 * ProcessPurchase, which routes the product id to a success method and hides the panel, or through
 * OnPurchaseFailed. Every failure path ends in FinalResultProblem, so the panel is hidden again.
 * The store controller and extension provider are static, so they outlive this instance and are
 * shared by every IapBase.
 */
using UnityEngine;
using UnityEngine.Purchasing;


public class IapBase : MonoBehaviour, IStoreListener
{

/// <summary>
/// Product ids registered in InitializePurchasing and passed back as pid to the success methods.
/// </summary>
public const string coins300        = "300_coins";
public const string coins700        = "700_coins";
public const string coins2400         = "2400_coins";
public const string coins3300       = "3300_coins";

public const string redBox          = "box_red";
public const string greenBox        = "box_green";
public const string blueBox         = "box_blue";
public const string blackBox        = "box_black";
    
    
    
    
      
    //
    // USER INTERFACE
    // 
    // When code below "SuccessCONSUMABLE" or "SuccessNONConsumable" fires, it will be
    // the signal for you to actually PAY OUT for the thing you were buying. eg, Add coins.
    // 

    public string coins300price;
    public string coins700price;
    public string coins2400price;
    public string coins3300price;
 
    public string blueBoxprice;
    public string blackBoxprice;

    /// <summary>
    /// Static, so once OnInitialized has set them, a later instance skips initialization in Start;
    /// both must be non-null for IsInitialized to report true.
    /// </summary>
    private static IStoreController iStoreController;
    private static IExtensionProvider iExtensionProvider;
         

    
    // Override the functions below in a derived class to handle Consumables and Non-Consumables.
    // The product id of the purchase is passed in, so you can pipe the matching action into your app.
    protected virtual void SuccessNONConsumable(string pid){
        Debug.Log("In your derive you must write the processing to actually pay-out for "+pid);
        }
    
    /// <summary>
    /// Called for every successful purchase here, since InitializePurchasing registers only
    /// consumable products.
    /// </summary>
    protected virtual void SuccessCONSUMABLE(string pid){
        Debug.Log("In your derive you must write the processing to actually give the "+pid);
        }

    //
    // waiting... face.
    //
    protected virtual void WaitShow(){
        Debug.Log("In your derive you must display an 'iap waiting' panel");
    }
    protected virtual void WaitHide(){
        Debug.Log("In your derive you must hide the 'iap waiting' panel");
    }
    
    
    /// <summary>
    /// Shared end of each failed path (missing product, unavailable product, exception, store
    /// failure, unexpected product type); it only logs and hides the wait panel.
    /// </summary>
    private void FinalResultProblem()
    {
        Debug.Log("IAP    FinalResultProblem in IapBase .......");
        WaitHide();
    }
    


    
    //
    // PUBLIC INTERFACE.
    //
    

    // Unity standard function --> we initialize...
    private void Start()
    {
        // UnityPurchasing.Initialize reports back asynchronously, so on the first Start the
        // controller is still null when RestorePurchases runs and that call returns at its guard;
        // restoring only happens on a Start after initialization has finished.
        if (iStoreController == null)
        {
            InitializePurchasing();
        }

        RestorePurchases();
    }

    public void InitializePurchasing()
    {
        // Prevents a second Initialize call while the static references are already set.
        if (IsInitialized())
        {
            Debug.Log("Couldn't initialize purchasing as IsInitialized failed.");
            return;
        }
        
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // coin packs
        builder.AddProduct(coins300, ProductType.Consumable);
        builder.AddProduct(coins700, ProductType.Consumable);
        builder.AddProduct(coins2400, ProductType.Consumable);
        builder.AddProduct(coins3300, ProductType.Consumable);

        // boxes
        builder.AddProduct(redBox, ProductType.Consumable);
        builder.AddProduct(greenBox, ProductType.Consumable);
        builder.AddProduct(blueBox, ProductType.Consumable);
        builder.AddProduct(blackBox, ProductType.Consumable);
    
       // Returns before the store is ready; OnInitialized or OnInitializeFailed is called later
       // with this object as the listener.
       UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return iStoreController != null && iExtensionProvider != null;
    }

    private void tragicCommsFailuePIDS(string error)
    {
        Debug.Log("productListRequestFailedEvent: " + error);
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases fail, not initialized. Try later?");
            return;
        }

        // Restoring is explicit only on iPhone and macOS players; on other platforms this method
        // does nothing past the guard.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("Since this is an Apple device, restoring purchases explicitly...");
            var apple = iExtensionProvider.GetExtension<IAppleExtensions>();
            // Restored transactions arrive through ProcessPurchase like new purchases; this
            // callback only logs the outcome.
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result +
                    ". If no further messages, no purchases available to restore.");
            });
        }
    }

    public void Purchase(string code)
    {
        Debug.Log("IAP    Purchase " + code);
        // The panel is shown before the attempt; on the success path it stays up until the store
        // calls ProcessPurchase or OnPurchaseFailed.
        WaitShow();
        try
        {
            BuyProductID(code);
        }
        catch(System.Exception ex) {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + ex);
            FinalResultProblem();
        }
    }
    
    
    private void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = iStoreController.products.WithID(productId);
                
            // WithID gives null for an id that was not registered in InitializePurchasing.
            if (product == null)
            {
                Debug.Log("BuyProductID: fail, not found " + productId);
                FinalResultProblem();
                return;
            }
            if (!product.availableToPurchase)
            {
                Debug.Log("BuyProductID: fail, not available for purchase (on this platform?) " + productId);
                FinalResultProblem();
                return;
            }
            
            // let's do this.....
            Debug.Log("Purchasing product async, thanks Unity... " + product.definition.id);
            // Asynchronous; nothing is granted here.
            iStoreController.InitiatePurchase(product);
        }
        else
        {
            Debug.Log("BuyProductID fail, not initialized " + productId);
            FinalResultProblem();
        }
    }


    // IStoreListener
    // --> on init...
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        // Overall store
        iStoreController = controller;
        // store-specific extensions
        iExtensionProvider = extensions;

        // Fills the public price strings that IapHandler.Awake reads; each is the store's
        // localized price with a euro sign appended, so 1.99 becomes "1.99€" when the current
        // culture uses a dot. Until this runs the strings are unset.
        coins300price= iStoreController.products.WithID(coins300).metadata.localizedPrice.ToString()+"€";
        coins700price= iStoreController.products.WithID(coins700).metadata.localizedPrice.ToString()+"€";
        coins2400price=iStoreController.products.WithID(coins2400).metadata.localizedPrice.ToString()+"€";
        coins3300price= iStoreController.products.WithID(coins3300).metadata.localizedPrice.ToString()+"€";
        
        blueBoxprice=iStoreController.products.WithID(blueBox).metadata.localizedPrice.ToString()+"€";
        blackBoxprice=iStoreController.products.WithID(blackBox).metadata.localizedPrice.ToString()+"€";

    }

    // IStoreListener
    // --> on init failed...
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // The static references stay null, so IsInitialized remains false and later Purchase calls
        // end in FinalResultProblem.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }
    
    // IStoreListener event
    // -->ok, user has complete the purchase, here comes the result!
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
        var product = args.purchasedProduct;
        Debug.Log("calledback from store to ProcessPurchase! --> " + product.definition.id);


        // The payout runs synchronously before Complete is returned, even on the unexpected-type
        // path, so the store closes the transaction either way.
        PurchaseSUCCESSFUL(product);

        //We return Complete, informing IAP that the processing on our side is done and the transaction can be closed.
        return PurchaseProcessingResult.Complete;
    }
    
    // IStoreListener event
    // --> not good.
    public void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason)
    {
        var id = product.definition.id;
        
        Debug.Log("FAILED buying ... " + id);
        Debug.Log("FAILED buying ... error is " + failureReason);
        
        // Hides the wait panel that Purchase showed.
        FinalResultProblem();
    }



    private void PurchaseSUCCESSFUL(Product pp)
    {
        
        Debug.Log("PurchaseSUCCESSFUL ....");
        
        // Branches on the type registered in InitializePurchasing; every id there is Consumable,
        // so the non-consumable branch only runs for a product registered that way.
        if (pp.definition.type == ProductType.Consumable)
        {
            Debug.Log("actual PurchaseSUCCESSFUL, consumable, routing " + pp.definition.id);
            
            // ok let's dole out the premium product to the user...
            SuccessCONSUMABLE(pp.definition.id);
            WaitHide();
        }
        // Or ... a non-consumable product has been purchased by this user.
        else if (pp.definition.type == ProductType.NonConsumable)
        {
            Debug.Log("actual PurchaseSUCCESSFUL, NONconsumable, routing " + pp.definition.id);
          
            SuccessNONConsumable(pp.definition.id);
            WaitHide();
        }
        // Or ... something not right!!!
        else
        {
            Debug.Log("Disaster?  " + pp.definition.id);
            FinalResultProblem();
        }
    }
}
