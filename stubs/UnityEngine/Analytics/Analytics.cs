// Stand-in for UnityEngine.Analytics (engine stand-in, see README): a transaction is logged.
namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void Transaction(string productId, decimal amount, string currency)
        {
            Debug.Log(string.Format("Analytics.Transaction {0} {1} {2}", productId, amount, currency));
        }
    }
}
