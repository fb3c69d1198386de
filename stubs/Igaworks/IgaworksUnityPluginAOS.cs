// Stand-in for the IGAWorks / Adbrix Android plugin (IgaworksUnityAOS; SDK stand-in, see README).
// Session, user and Adbrix analytics calls are logged. Coupons are checked by a small replacement: the
// host or a test sets CouponFile, a CSV file with the header "code,itemKey,itemName,quantity" and one
// coupon per line. checkCoupon looks the code up there (ignoring case and surrounding spaces) and
// answers at once through OnSendCouponSucceed("Coupon accepted", itemKey, itemName, quantity), or
// OnSendCouponFailed("Invalid coupon number") for an unknown code, or when there is no file.
// showCouponDialog only logs: there is no dialog here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace IgaworksUnityAOS
{
    public static class IgaworksUnityPluginAOS
    {
        public delegate void onSendCouponSucceed(string msg, int itemKey, string itemName, long quantity);
        public delegate void onSendCouponFailed(string msg);

        public enum CohortVariable { COHORT_1, COHORT_2, COHORT_3 }

        public static onSendCouponSucceed OnSendCouponSucceed;
        public static onSendCouponFailed OnSendCouponFailed;

        /// <summary>The coupon file checkCoupon reads (set by the host or a test).</summary>
        public static string CouponFile;

        public static void InitPlugin()
        {
            Debug.Log("IGAWorks.InitPlugin");
        }

        public static class Common
        {
            public static void startSession() { Debug.Log("IGAWorks.Common.startSession"); }

            public static void startApplication() { Debug.Log("IGAWorks.Common.startApplication"); }

            public static void endSession() { Debug.Log("IGAWorks.Common.endSession"); }

            public static void setUserId(string userId) { Debug.Log("IGAWorks.Common.setUserId " + userId); }
        }

        public static class Adbrix
        {
            public static class Currency
            {
                public static string KR_KRW = "KRW";
            }

            public static void firstTimeExperience(string name) { Debug.Log("IGAWorks.Adbrix.firstTimeExperience " + name); }

            public static void buy(string name) { Debug.Log("IGAWorks.Adbrix.buy " + name); }

            public static void purchase(string orderId, string productId, string productName, double price, int quantity, string currency, string category)
            {
                Debug.Log(string.Format(CultureInfo.InvariantCulture, "IGAWorks.Adbrix.purchase order={0} product={1} \"{2}\" price={3} x{4} {5} category={6}",
                    orderId, productId, productName, price, quantity, currency, category));
            }

            public static void retention(string name) { Debug.Log("IGAWorks.Adbrix.retention " + name); }

            public static void setCustomCohort(CohortVariable cohort, string name) { Debug.Log("IGAWorks.Adbrix.setCustomCohort " + cohort + " " + name); }
        }

        public static class Coupon
        {
            public static void showCouponDialog(bool visible)
            {
                Debug.Log("IGAWorks.Coupon.showCouponDialog " + visible + " (there is no dialog here)");
            }

            public static void checkCoupon(string code)
            {
                Debug.Log("IGAWorks.Coupon.checkCoupon " + code);
                if (Find(code, out int itemKey, out string itemName, out long quantity))
                {
                    onSendCouponSucceed succeed = OnSendCouponSucceed;
                    if (succeed != null) succeed("Coupon accepted", itemKey, itemName, quantity);
                }
                else
                {
                    onSendCouponFailed failed = OnSendCouponFailed;
                    if (failed != null) failed("Invalid coupon number");
                }
            }

            static bool Find(string code, out int itemKey, out string itemName, out long quantity)
            {
                itemKey = 0;
                itemName = string.Empty;
                quantity = 0;
                code = code == null ? string.Empty : code.Trim();
                if (code.Length == 0 || string.IsNullOrEmpty(CouponFile) || !File.Exists(CouponFile)) return false;

                bool header = true;
                foreach (string line in File.ReadAllLines(CouponFile))
                {
                    if (line.Trim().Length == 0) continue;
                    if (header)
                    {
                        header = false;
                        continue;
                    }
                    string[] fields = line.Split(',');
                    if (fields.Length < 4 || !string.Equals(fields[0].Trim(), code, StringComparison.OrdinalIgnoreCase)) continue;
                    string name = string.Join(",", fields, 2, fields.Length - 3).Trim();
                    if (!int.TryParse(fields[1].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int key)) continue;
                    if (!long.TryParse(fields[fields.Length - 1].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out long qty)) continue;
                    itemKey = key;
                    itemName = name;
                    quantity = qty;
                    return true;
                }
                return false;
            }
        }

        public static class Promotion
        {
            public static void showAD(string key) { Debug.Log("IGAWorks.Promotion.showAD " + key); }
        }
    }
}
