/*
 * Sells four consumable coin packs through Unity IAP. Start registers the four product IDs and
 * starts initialisation. OnInitialized keeps the store controller and then asks GameManager to
 * fill in prices and descriptions, which read back through the static helpers. A buy request goes
 * to the controller, and ProcessPurchase maps the product ID to a coin amount, saves the new total
 * and refreshes the menu.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Sells the four consumable coin packs. The store's prices and descriptions reach the store panel
/// through GameManager.SetProductData once the store is initialised; a paid pack adds its coins to
/// the saved total.
/// </summary>
public class PurchaseManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Set by the first Awake; later copies destroy themselves. The static helpers read through it.
    /// </summary>
    public static PurchaseManager instance;

    /// <summary>
    /// The same four ID strings configure the store and are matched in ProcessPurchase.
    /// </summary>
    public const string coinPack1At099_1000coins = "coin_pack_1_1000";
    public const string coinPack2At499_5300coins = "coin_pack_2_5300";
    public const string coinPack3At1999_23000coins = "coin_pack_3_23000";
    public const string coinPack4At4999_62500coins = "coin_pack_4_62500";

    /// <summary>
    /// Stays null until OnInitialized runs, and stays null if initialisation fails.
    /// </summary>
    private IStoreController storeController;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(coinPack1At099_1000coins, ProductType.Consumable);
        builder.AddProduct(coinPack2At499_5300coins, ProductType.Consumable);
        builder.AddProduct(coinPack3At1999_23000coins, ProductType.Consumable);
        builder.AddProduct(coinPack4At4999_62500coins, ProductType.Consumable);
        // The result arrives later, through OnInitialized or OnInitializationFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        // The controller is stored first because SetProductData reads prices through
        // GetLocalizedPrice, which needs it.
        GameManager.instance.SetProductData();
    }

    public void OnInitializationFailed(InitializationFailureReason error)
    {
        Debug.Log("Store not initialized: " + error);
    }

    /// <summary>
    /// Only valid after OnInitialized, since both helpers read instance.storeController.
    /// </summary>
    public static string GetLocalizedPrice(string productId)
    {
        return instance.storeController.products.WithID(productId).metadata.localizedPriceString;
    }

    public static string GetLocalizedDescription(string productId)
    {
        return instance.storeController.products.WithID(productId).metadata.localizedDescription;
    }

    public void PuchaseCoinPack1At099() { BuyProduct(coinPack1At099_1000coins); }

    public void PuchaseCoinPack2At499() { BuyProduct(coinPack2At499_5300coins); }

    public void PuchaseCoinPack3At1999() { BuyProduct(coinPack3At1999_23000coins); }

    public void PuchaseCoinPack4At4999() { BuyProduct(coinPack4At4999_62500coins); }

    private void BuyProduct(string productId)
    {
        // Buying before initialisation only logs a message.
        if (storeController == null)
        {
            Debug.Log("Store not initialized, cannot buy " + productId);
            return;
        }
        storeController.InitiatePurchase(productId);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        int coins;
        // For example, pack 2 raises a total of 200 coins to 5500. An unknown ID adds 0 but is
        // still completed.
        switch (args.purchasedProduct.definition.id)
        {
            case coinPack1At099_1000coins: coins = 1000; break;
            case coinPack2At499_5300coins: coins = 5300; break;
            case coinPack3At1999_23000coins: coins = 23000; break;
            case coinPack4At4999_62500coins: coins = 62500; break;
            default: coins = 0; break;
        }
        GameDataManager.instance.gameData.totalCoins += coins;
        // Saves before refreshing the menu, so the stored total already matches what is shown.
        GameDataManager.instance.SaveLocalMethod();
        GameManager.instance.UpdateTotalCoinsInMenu(GameDataManager.instance.gameData.totalCoins);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // product may be null, so the ID is read with ?.
        Debug.Log("Purchase of " + product?.definition.id + " failed: " + failureReason);
    }
}
