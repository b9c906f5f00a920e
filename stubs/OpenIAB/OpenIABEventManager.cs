// Stand-in for OpenIAB's OpenIABEventManager (billing plug-in): the store's answers, delivered as
// events (plain delegates here) on the frame after they were asked for. The store's state ends
// with it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
    public class OpenIABEventManager : MonoBehaviour
    {
        public static Action billingSupportedEvent;
        public static Action<string> billingNotSupportedEvent;
        public static Action<Inventory> queryInventorySucceededEvent;
        public static Action<string> queryInventoryFailedEvent;
        public static Action<Purchase> purchaseSucceededEvent;
        public static Action<int, string> purchaseFailedEvent;
        public static Action<string> consumePurchaseFailedEvent;
        public static Action<string> transactionRestoredEvent;
        public static Action restoreSucceededEvent;
        public static Action<string> restoreFailedEvent;

        private static OpenIABEventManager instance;
        private static readonly Queue<Action> pending = new Queue<Action>();

        internal static void Post(Action answer)
        {
            if (instance == null)
            {
                var gameObject = new GameObject("OpenIABEventManager");
                DontDestroyOnLoad(gameObject);
                instance = gameObject.AddComponent<OpenIABEventManager>();
            }
            pending.Enqueue(answer);
        }

        private void Update()
        {
            while (pending.Count > 0)
            {
                pending.Dequeue()();
            }
        }

        private void OnDestroy()
        {
            pending.Clear();
            OpenIAB.owned.Clear();
            OpenIAB.storePays = false;
        }
    }
}
