using IgaworksUnityAOS;
using UnityEngine;

// 외부 연동 모듈 - IGAWorks
#region Igaw
public class GIgawManager : GSingletonMono<GIgawManager>
{
    /// <summary>
    /// error is true on failure; then itemKey is 0, itemName is empty and quantity is 0.
    /// </summary>
    public delegate void funcCoupon(bool error, string msg, int itemKey, string itemName, long quantity);
    public enum E_CohortVariable
    {
        COHORT_1, COHORT_2, COHORT_3,
    }
    /// <summary>
    /// Only one coupon callback is kept. A new ShowCouponDialog or CheckCoupon call replaces it, so
    /// an earlier request's result goes to the newer caller.
    /// </summary>
    private funcCoupon m_callbackCoupon = null;
    public string Currency = null;

    private void Start()
    {
        // 앱 실행 정보는 새션이 시작하는 지점에서 즉시 수집해야 정확한 효율 측정이 가능합니다.
        IgaworksUnityPluginAOS.Common.startSession();

        // 쿠폰처리를 위한 Callback 함수 등록
        // 쿠폰처리를 위해선 아래 2개의 Callback 함수를 등록해주셔야 합니다.
        IgaworksUnityPluginAOS.OnSendCouponSucceed = OnSendCouponSucceedCB;
        // Both coupon handlers must be registered, or success or failure results never reach
        // m_callbackCoupon.
        IgaworksUnityPluginAOS.OnSendCouponFailed = OnSendCouponFailedCB;

        // Default currency for purchase logging. purchase() does not read it; callers pass it in
        // themselves.
        Currency = IgaworksUnityPluginAOS.Adbrix.Currency.KR_KRW;                                        
    }
    public override void Awake()
    {
        base.Awake();

        // The plugin is initialised and the application start is reported in Awake, so this
        // happens before Start opens the first session.
        IgaworksUnityPluginAOS.InitPlugin();

        IgaworksUnityPluginAOS.Common.startApplication();
    }

    // 앱이 background로 가거나 foreground로 돌아오면 호출해야 합니다.
    // 이는 사용자 행동을 추적하는 중요한 로직이므로 사용하는 모든 page 혹은 MonoBehaviour의 OnApplicationPause 에서 아래의 로직을 반드시 적용해주세요.
    private void OnApplicationPause(bool pause)
    {
        // Pausing ends the session and resuming starts a new one, which keeps session time to the
        // time spent in the foreground.
        if(pause)
            IgaworksUnityPluginAOS.Common.endSession();
        else
            IgaworksUnityPluginAOS.Common.startSession();
    }

    /// <summary>
    /// Set User Identifier
    /// It will be used for User Log analytics of IGAWorks. 
    /// </summary>
    /// <param name="uid">User Identifier</param>
    public void SetUserID(string uid)
    {
        IgaworksUnityPluginAOS.Common.setUserId(uid);
    }

    // Log first time user experience
    public void firstTimeExperience(string name)
    {
        IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(name);
    }

    // Log buy
    public void buy(string name)
    {
        IgaworksUnityPluginAOS.Adbrix.buy(name);
    }
    
    // Log purchase
    public void purchase(string orderID, string productID, string productName, double price, int quantity, string currency, string category)
    {
        IgaworksUnityPluginAOS.Adbrix.purchase(orderID, productID, productName, price, quantity, currency, category);
    }

    // Log retention
    public void retention(string name)
    {
        IgaworksUnityPluginAOS.Adbrix.retention(name);
    }
    /// <summary>
    /// Maps the local enum onto the plugin's cohort enum. Any unmatched value falls back to
    /// COHORT_1.
    /// </summary>
    public void setCustomCohort(E_CohortVariable cohort, string name)
    {
        //cohort
        IgaworksUnityPluginAOS.CohortVariable cv = IgaworksUnityPluginAOS.CohortVariable.COHORT_1;
        switch(cohort)
        {
            case E_CohortVariable.COHORT_1: cv = IgaworksUnityPluginAOS.CohortVariable.COHORT_1; break;
            case E_CohortVariable.COHORT_2: cv = IgaworksUnityPluginAOS.CohortVariable.COHORT_2; break;
            case E_CohortVariable.COHORT_3: cv = IgaworksUnityPluginAOS.CohortVariable.COHORT_3; break;
            default: break;

        }

        IgaworksUnityPluginAOS.Adbrix.setCustomCohort(cv, name);
    }
    /// <summary>
    /// 쿠폰다이얼로그 표시
    /// </summary>
    /// <param name="callback"></param>
    public void ShowCouponDialog(funcCoupon callback)
    {
        m_callbackCoupon = callback;
        // The result comes back later through OnSendCouponSucceedCB or OnSendCouponFailedCB, not
        // as a return value.
        IgaworksUnityPluginAOS.Coupon.showCouponDialog(true);
    }
    /// <summary>
    /// 쿠폰체크
    /// </summary>
    /// <param name="number"></param>
    public void CheckCoupon(funcCoupon callback, string number)
    {
        m_callbackCoupon = callback;
        // Like the dialog, the outcome arrives asynchronously through the registered coupon
        // callbacks.
        IgaworksUnityPluginAOS.Coupon.checkCoupon(number);
    }
    #region Callback
    private void OnSendCouponSucceedCB(string msg, int itemKey, string itemName, long quantity)
    {
        if(null != m_callbackCoupon)
        {
            m_callbackCoupon(false, msg, itemKey, itemName, quantity);
        }
    }
    
    private void OnSendCouponFailedCB(string msg)
    {
        if(null != m_callbackCoupon)
        {
            m_callbackCoupon(true, msg, 0, string.Empty, 0);
        }
    }
    #endregion

    // smart wall
    public void ShowAD(string key)
    {
        IgaworksUnityPluginAOS.Promotion.showAD(key);
    }
}
#endregion 
