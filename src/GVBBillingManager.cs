using UnityEngine;
using VoxelBusters.NativePlugins;

/// <summary>
/// Wraps the Voxel Busters billing binding: Init asks the store for the products (answering once,
/// with false on an error or when fTimeOut seconds pass first), GetProduct finds one of them and Buy
/// answers with the purchase's result.
/// </summary>
public class GVBBillingManager : GSingletonMono<GVBBillingManager>
{
    public enum E_BILLING_RESULT
    {
        Success,
        Failed,
    }

    private BillingProduct[] m_products = new BillingProduct[0];
    private System.Action<bool> m_onInit;

    public void Init(System.Action<bool> onCallback, float fTimeOut)
    {
        m_onInit = onCallback;

        if (false == NPBinding.Billing.IsAvailable())
        {
            OnInitResult(false);
            return;
        }

        CancelInvoke("OnInitTimeOut");
        if (0f < fTimeOut)
            Invoke("OnInitTimeOut", fTimeOut);

        NPBinding.Billing.RequestForBillingProducts(OnRequestProductsCB);
    }

    public BillingProduct GetProduct(string productID)
    {
        for (int i = 0; i < m_products.Length; ++i)
        {
            if (m_products[i].ProductIdentifier == productID)
                return m_products[i];
        }
        return null;
    }

    public void Buy(string productID, System.Action<E_BILLING_RESULT, BillingTransaction> onCallback)
    {
        NPBinding.Billing.BuyProduct(productID, (BillingTransaction transaction) =>
        {
            E_BILLING_RESULT eResult = eBillingTransactionState.PURCHASED == transaction.TransactionState ? E_BILLING_RESULT.Success : E_BILLING_RESULT.Failed;
            if (E_BILLING_RESULT.Success != eResult)
                Debug.LogWarning("GVBBillingManager::Buy " + productID + " error=" + transaction.Error);

            if (null != onCallback)
                onCallback(eResult, transaction);
        });
    }

    void OnRequestProductsCB(BillingProduct[] products, string error)
    {
        CancelInvoke("OnInitTimeOut");
        if (null != products)
            m_products = products;

        OnInitResult(string.IsNullOrEmpty(error));
    }

    void OnInitTimeOut()
    {
        OnInitResult(false);
    }

    /// <summary>
    /// The callback is dropped after its first answer, so a late store reply after a timeout is not
    /// reported twice.
    /// </summary>
    void OnInitResult(bool success)
    {
        System.Action<bool> onInit = m_onInit;
        m_onInit = null;
        if (null != onInit)
            onInit(success);
    }
}
