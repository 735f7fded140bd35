// Stand-in for the in-app store (Ultimate Mobile's UM_InAppPurchaseManager, iOS Native's
// IOSInAppPurchaseManager): no store is linked, so it answers unpaid. It lists no product, every
// purchase fails and a restore finds nothing, unless a test's own call lists a product or sets answersPaid.
using System;
using System.Collections.Generic;

public class SA_Singleton<T> where T : class, new()
{
    static T single;
    public static T instance { get { return single ?? (single = new T()); } }
}

public class ISN_Singleton<T> : SA_Singleton<T> where T : class, new() { }

public class UM_InAppProduct
{
    public string id, LocalizedPrice;
}

public class UM_PurchaseResult
{
    public bool isSuccess;
    public UM_InAppProduct product;
}

public class UM_InAppPurchaseManager
{
    public static Action<UM_PurchaseResult> OnPurchaseFlowFinishedAction;
    public readonly List<UM_InAppProduct> products = new List<UM_InAppProduct>();
    public bool answersPaid;

    public UM_InAppProduct GetProductById(string id) { return products.Find(p => p.id == id); }

    public void Purchase(string id)
    {
        UM_PurchaseResult result = new UM_PurchaseResult { isSuccess = answersPaid, product = GetProductById(id) ?? new UM_InAppProduct { id = id } };
        if (OnPurchaseFlowFinishedAction != null) OnPurchaseFlowFinishedAction(result);
    }

    public void RestorePurchases()
    {
        IOSInAppPurchaseManager ios = ISN_Singleton<IOSInAppPurchaseManager>.instance;
        if (ios.OnRestoreComplete != null) ios.OnRestoreComplete(new IOSStoreKitRestoreResponce());
    }
}

public class IOSInAppPurchaseManager
{
    public Action<IOSStoreKitRestoreResponce> OnRestoreComplete;
}

public class IOSStoreKitRestoreResponce
{
    public bool IsSucceeded;
}
