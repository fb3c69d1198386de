// Stand-in for VoxelBusters NativePlugins' Billing (SDK stand-in, see README). The store sells four
// berry packs (berry10, berry30, berry70, berry120, priced in KRW) and RequestForBillingProducts answers
// them at once. No payment can be made here, so every purchase answers unpaid: a FAILED transaction
// with the error "Payment was not made" ("Unknown product" for an id the store does not sell). Only a
// test may make purchases go through, by setting the internal approvePurchases (visible to the
// Game.Tests assembly only); then a known product answers PURCHASED with no error. Callbacks are called
// before the call returns.
using System;
using System.Globalization;
using UnityEngine;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Game.Tests")]

namespace VoxelBusters.NativePlugins
{
    public enum eBillingTransactionState { PURCHASED = 0, FAILED = 1 }

    public class BillingProduct
    {
        internal BillingProduct(string productIdentifier, string name, string description, double price)
        {
            ProductIdentifier = productIdentifier;
            Name = name;
            Description = description;
            Price = price;
            CurrencyCode = "KRW";
            LocalizedPrice = "\u20A9" + price.ToString("#,0", CultureInfo.InvariantCulture);
        }

        public string ProductIdentifier { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public double Price { get; private set; }
        public string LocalizedPrice { get; private set; }
        public string CurrencyCode { get; private set; }

        public override string ToString()
        {
            return ProductIdentifier + " \"" + Name + "\" " + LocalizedPrice;
        }
    }

    public class BillingTransaction
    {
        internal BillingTransaction(string productIdentifier, eBillingTransactionState state, string error)
        {
            ProductIdentifier = productIdentifier;
            TransactionIdentifier = Guid.NewGuid().ToString("N");
            TransactionState = state;
            Error = error;
        }

        public string ProductIdentifier { get; private set; }
        public string TransactionIdentifier { get; private set; }
        public eBillingTransactionState TransactionState { get; private set; }
        public string Error { get; private set; }

        public override string ToString()
        {
            return ProductIdentifier + " " + TransactionIdentifier + " " + TransactionState + (Error == null ? string.Empty : " (" + Error + ")");
        }
    }

    public class Billing : MonoBehaviour
    {
        /// <summary>Set by a test to let purchases of known products go through.</summary>
        internal static bool approvePurchases;

        static BillingProduct[] Catalogue()
        {
            return new BillingProduct[]
            {
                new BillingProduct("berry10", "10 Berry", "A pack of 10 berries", 3000),
                new BillingProduct("berry30", "30 Berry", "A pack of 30 berries", 8900),
                new BillingProduct("berry70", "70 Berry", "A pack of 70 berries", 17900),
                new BillingProduct("berry120", "120 Berry", "A pack of 120 berries", 27900),
            };
        }

        public bool IsAvailable() { return true; }

        public void RequestForBillingProducts(Action<BillingProduct[], string> onCompletion)
        {
            Debug.Log("Billing.RequestForBillingProducts");
            if (onCompletion != null) onCompletion(Catalogue(), null);
        }

        public void BuyProduct(string productIdentifier, Action<BillingTransaction> onCompletion)
        {
            bool known = Array.Exists(Catalogue(), p => p.ProductIdentifier == productIdentifier);
            BillingTransaction transaction;
            if (!known) transaction = new BillingTransaction(productIdentifier, eBillingTransactionState.FAILED, "Unknown product");
            else if (approvePurchases) transaction = new BillingTransaction(productIdentifier, eBillingTransactionState.PURCHASED, null);
            else transaction = new BillingTransaction(productIdentifier, eBillingTransactionState.FAILED, "Payment was not made");
            Debug.Log("Billing.BuyProduct " + transaction);
            if (onCompletion != null) onCompletion(transaction);
        }
    }
}
