/*
 * Wraps Unity IAP behind a shared instance that is created on the first read of Api.
 * InitializePurchasing registers the products and starts initialisation, the store answers through
 * the IStoreListener methods, and BuyProductID starts a purchase once the controller has arrived.
 * One pending callback is kept for initialisation and one for a purchase; each store answer hands
 * its result to the pending callback and clears it. A purchase made before OnInitialized, or of an
 * unknown or unavailable product, fails at once with ProductUnavailable.
 */
using System;
using System.Collections.Generic;
using Studio;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases of the store; callbacks get success and a message or receipt.
/// </summary>
public class IapManager : IStoreListener
{
    private static IapManager _api;
    public static IapManager Api
    {
        get
        {
            if (_api == null)
            {
                _api = new IapManager();
            }
            return _api;
        }
    }

    /// <summary>
    /// Null until OnInitialized runs; while it is null, every BuyProductID call fails immediately.
    /// </summary>
    private IStoreController _storeController;
    private Action<bool, string> _onInitializeComplete;
    /// <summary>
    /// A second BuyProductID made before the store answers replaces this callback, so only the
    /// latest caller hears the result.
    /// </summary>
    private Action<bool, string> _onPurchaseComplete;

    /// <summary>
    /// Each call initialises the store with the products of its lists (either may be null).
    /// </summary>
    public void InitializePurchasing(Action<bool, string> onComplete, List<string> consumableIds, List<string> nonConsumableIds)
    {
        _onInitializeComplete = onComplete;
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        if (consumableIds != null)
        {
            foreach (var id in consumableIds)
            {
                builder.AddProduct(id, ProductType.Consumable);
            }
        }
        if (nonConsumableIds != null)
        {
            foreach (var id in nonConsumableIds)
            {
                builder.AddProduct(id, ProductType.NonConsumable);
            }
        }
        // Initialisation is asynchronous; its result arrives later through OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// onComplete gets true and the receipt when paid, else false and the reason.
    /// </summary>
    public void BuyProductID(string productId, Action<bool, string> onComplete)
    {
        Product product = _storeController != null ? _storeController.products.WithID(productId) : null;
        if (product == null || !product.availableToPurchase)
        {
            DebugX.Log("IapManager: product not available " + productId);
            // This failing path answers the caller directly and leaves any pending purchase
            // callback in place.
            onComplete(false, "ProductUnavailable");
            return;
        }
        _onPurchaseComplete = onComplete;
        _storeController.InitiatePurchase(product);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        _storeController = controller;
        Complete(ref _onInitializeComplete, true, string.Empty);
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        DebugX.Log("IapManager: initialisation failed " + error);
        Complete(ref _onInitializeComplete, false, LanguageManager.api.GetKey("ID_GUI_IAP_FAILED_INIT"));
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Complete(ref _onPurchaseComplete, true, e.purchasedProduct.receipt);
        // Complete tells the store the purchase is finished, so it is not delivered again, even
        // when no caller was waiting for the receipt.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        DebugX.Log("IapManager: purchase failed " + product.definition.id + " " + reason);
        Complete(ref _onPurchaseComplete, false, reason.ToString());
    }

    // Each callback answers once; a store answer nobody waits for is dropped.
    private static void Complete(ref Action<bool, string> callback, bool isSuccess, string message)
    {
        // The field is cleared before the call, so a callback that starts a new request keeps its
        // newly stored callback.
        var action = callback;
        callback = null;
        if (action != null)
        {
            action(isSuccess, message);
        }
    }
}
