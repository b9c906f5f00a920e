// Stand-in for OpenIAB, the in-app billing plug-in (a billing service): a store that answers
// every purchase unpaid unless a test's own call has set it to pay. Its answers come as events on
// a later frame, through OpenIABEventManager.
using System.Collections.Generic;

namespace OnePF
{
    public static class OpenIAB
    {
        internal static readonly Dictionary<string, Purchase> owned = new Dictionary<string, Purchase>();
        internal static bool storePays;

        /// <summary>
        /// For tests only: makes the store pay (or refuse) the purchases that follow.
        /// </summary>
        public static void SetStorePaysForTest(bool pays)
        {
            storePays = pays;
        }

        /// <summary>
        /// For tests only: a purchase the store holds, as one bought earlier and never consumed.
        /// </summary>
        public static void AddOwnedPurchaseForTest(string sku)
        {
            owned[sku] = new Purchase { Sku = sku };
        }

        public static void mapSku(string sku, string storeName, string storeSku)
        {
        }

        public static void init(Options options)
        {
            OpenIABEventManager.Post(() => OpenIABEventManager.billingSupportedEvent?.Invoke());
        }

        public static void queryInventory(string[] skus)
        {
            var inventory = new Inventory();
            foreach (var sku in skus)
            {
                if (owned.ContainsKey(sku))
                {
                    inventory.purchases[sku] = owned[sku];
                }
            }
            OpenIABEventManager.Post(() => OpenIABEventManager.queryInventorySucceededEvent?.Invoke(inventory));
        }

        public static void purchaseProduct(string sku, string developerPayload)
        {
            UnityEngine.Debug.Log("[OpenIAB] " + sku + (storePays ? ": paid" : ": unpaid"));
            if (!storePays)
            {
                OpenIABEventManager.Post(() => OpenIABEventManager.purchaseFailedEvent?.Invoke(6, "Unpaid"));
                return;
            }
            var purchase = new Purchase { Sku = sku, DeveloperPayload = developerPayload };
            owned[sku] = purchase;
            OpenIABEventManager.Post(() => OpenIABEventManager.purchaseSucceededEvent?.Invoke(purchase));
        }

        public static void consumeProduct(Purchase purchase)
        {
            owned.Remove(purchase.Sku);
        }
    }

    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }

    public enum OptionsVerifyMode
    {
        VERIFY_EVERYTHING,
        VERIFY_ONLY_KNOWN,
        VERIFY_SKIP
    }

    public class Options
    {
        public bool checkInventory = true;
        public OptionsVerifyMode verifyMode;
        public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
    }

    public class Inventory
    {
        internal readonly Dictionary<string, Purchase> purchases = new Dictionary<string, Purchase>();

        public bool HasPurchase(string sku)
        {
            return purchases.ContainsKey(sku);
        }

        public Purchase GetPurchase(string sku)
        {
            Purchase purchase;
            purchases.TryGetValue(sku, out purchase);
            return purchase;
        }
    }

    public class Purchase
    {
        public string Sku { get; internal set; }
        public string DeveloperPayload { get; internal set; }
    }
}
