using System;
using System.Collections.Generic;

/// <summary>
/// In-app purchases of the store; callbacks get success and a message or receipt.
/// </summary>
public class IapManager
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

    public void InitializePurchasing(Action<bool, string> onComplete, List<string> consumableIds, List<string> nonConsumableIds)
    {
        // TODO: popups
    }

    public void BuyProductID(string productId, Action<bool, string> onComplete)
    {
        // TODO: popups
    }
}
