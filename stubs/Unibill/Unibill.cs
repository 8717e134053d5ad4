// Stand-in for the Unibill billing plug-in: the inventory from Resources/unibillInventory.json,
// and a store that answers unpaid: every purchase fails and a restore restores nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Unibill
{
    public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

    public class PurchasableItem
    {
        public string Id { get; set; }
        public string name { get; set; }
        public string localizedPriceString { get; set; }
        /// <summary>
        /// Every item reports itself purchasable here, whatever the store says.
        /// </summary>
        public bool AvailableToPurchase { get { return true; } }
    }

    public class PurchaseEvent
    {
        public PurchasableItem PurchasedItem { get; set; }
        public string Receipt { get; set; }
    }

    public class PurchaseFailedEvent
    {
        public PurchasableItem PurchasedItem { get; set; }
        public string Reason { get; set; }
    }

    // The payment side of the store, with what it has sold. This one answers unpaid.
    public class Store
    {
        internal readonly Dictionary<string, int> purchases = new Dictionary<string, int>();

        public virtual bool Pay(PurchasableItem item) { return false; }
    }

    public static class Unibiller
    {
        public static Store store = new Store();

        public static event Action<UnibillState> onBillerReady;
        public static event Action<bool> onTransactionsRestored;
        public static event Action<PurchaseFailedEvent> onPurchaseFailed;
        public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
        public static event Action<PurchasableItem> onPurchaseDeferred;

        public static bool Initialised { get; private set; }
        public static PurchasableItem[] AllPurchasableItems { get; private set; } = new PurchasableItem[0];

        /// <summary>
        /// The config argument is ignored, and the biller becomes ready one second of game time
        /// later, always with SUCCESS.
        /// </summary>
        public static void Initialise(object config)
        {
            var inventory = (TextAsset)Resources.Load("unibillInventory.json");
            AllPurchasableItems = JsonSerializer.Deserialize<PurchasableItem[]>(inventory.text);
            Initialised = false;
            EngineLoop.Later(1f, () =>
            {
                Initialised = true;
                onBillerReady?.Invoke(UnibillState.SUCCESS);
            });
        }

        public static void initiatePurchase(string id, string developerPayload)
        {
            PurchasableItem item = AllPurchasableItems.First(i => i.Id == id);
            Console.WriteLine("[store] buying " + item.name + " for " + item.localizedPriceString);
            // The store answers after one second of game time, so the answer waits while
            // Time.timeScale is 0, unlike a real store.
            EngineLoop.Later(1f, () =>
            {
                if (store.Pay(item))
                {
                    store.purchases[id] = GetPurchaseCount(id) + 1;
                    Console.WriteLine("[store] " + item.name + " paid");
                    onPurchaseCompleteEvent?.Invoke(new PurchaseEvent { PurchasedItem = item, Receipt = "receipt-" + id });
                }
                else
                {
                    Console.WriteLine("[store] payment declined: " + item.name + " not bought");
                    onPurchaseFailed?.Invoke(new PurchaseFailedEvent { PurchasedItem = item, Reason = "payment declined" });
                }
            });
        }

        public static void restoreTransactions()
        {
            Console.WriteLine("[store] restoring purchases");
            EngineLoop.Later(1f, () =>
            {
                Console.WriteLine("[store] " + store.purchases.Count + " purchases restored");
                onTransactionsRestored?.Invoke(true);
            });
        }

        public static int GetPurchaseCount(string id) { return store.purchases.TryGetValue(id, out int n) ? n : 0; }

        public static int GetPurchaseCount(PurchasableItem item) { return GetPurchaseCount(item.Id); }
    }
}
