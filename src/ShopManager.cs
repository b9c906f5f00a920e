/*
 * Handles in-app purchases through OpenIAB for the Google store. Start maps every SKU in AGamePack
 * and initializes billing with full verification. When billing is supported, the inventory is
 * queried and any purchase still owned is delivered and consumed. BuyAGamePack starts one purchase
 * at a time, guarded by _processingPayment and tagged with a random developer payload, and the
 * success handler checks that payload before delivering and consuming. Delivery credits the save
 * data, shows a dialog, tracks BUY_IAP, counts and saves the purchase, then clears the flag and
 * refreshes the view.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using OnePF;

public class ShopManager : SingletonMono<ShopManager>
{
	//***************************** PUBLIC AND PROTECTED VARIABLES ****************/
	private const string publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

	// Diamond pack product name
	public const string AGame_DiamondPack_1      = "com.dragon.tinydiamond";
	public const string AGame_DiamondPack_2      = "com.dragon.littlediamond";
	public const string AGame_DiamondPack_3      = "com.dragon.mediumdiamond";
	public const string AGame_DiamondPack_4     = "com.dragon.bigdiamond";
	public const string AGame_DiamondPack_5      = "com.dragon.superbigdiamond";
	public const string AGame_DiamondPack_6      = "com.dragon.hugediamond";

	//In App
	private static int[] ZeniePack = {
		400,
		1000};

	/// <summary>
	/// Order matters here. Indices 0–5 line up with the diamond amounts in the delivery switch, and
	/// index 6 is the starter pack that BuyStarterPackDialog buys by index.
	/// </summary>
	public static readonly string[] AGamePack = {
		AGame_DiamondPack_1,
		AGame_DiamondPack_2,
		AGame_DiamondPack_3,
		AGame_DiamondPack_4,
		AGame_DiamondPack_5,
		AGame_DiamondPack_6,
		AGame_StarterPack_1
	};
	public const string AGame_StarterPack_1 = "com.dragon.starterpack";
    //***************************** PRIVATE AND PROTECTED VARIABLES ****************/

	// Has the user clicked buy product
	private bool _processingPayment = false;

	// Developer payload sent with the pending purchase
	private string _developerPayload = string.Empty;

	/// <summary>
	/// Holds the inventory from the last successful query.
	/// </summary>
	private Inventory inventory_;

	private static Dictionary<string, int> packPurchaseCounts;

	//***************************** UNITY_ENGINE API ****************/

	private void OnEnable()
	{
		// Subscribe for billing events
		OpenIABEventManager.billingSupportedEvent += OnBillingSupported;
		// Handlers are attached in OnEnable and detached in OnDisable, so billing events are
		// handled only while this object is enabled.
		OpenIABEventManager.billingNotSupportedEvent += OnBillingNotSupported;
		OpenIABEventManager.queryInventorySucceededEvent += OnQueryInventorySucceeded;
		OpenIABEventManager.queryInventoryFailedEvent += OnQueryInventoryFailed;
		OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceded;
		OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailed;
		OpenIABEventManager.consumePurchaseFailedEvent += OnConsumePurchaseFailed;
		OpenIABEventManager.transactionRestoredEvent += OnTransactionRestored;
		OpenIABEventManager.restoreSucceededEvent += OnRestoreSucceeded;
		OpenIABEventManager.restoreFailedEvent += OnRestoreFailed;
		
	}

	private void Start()
	{
		// The manager persists across scene loads, so it stays subscribed to billing events after
		// a scene change.
		DontDestroyOnLoad(this.gameObject);

		for (int i = 0; i < AGamePack.Length; i++) 
		{
			// Each SKU maps to the identical id in the Google store.
			OpenIAB.mapSku(AGamePack[i], OpenIAB_Android.STORE_GOOGLE, AGamePack[i]);
		}

		Options options = new Options();
		// Inventory is not checked at init; the query runs from OnBillingSupported instead.
		options.checkInventory = false;
		options.verifyMode  = OptionsVerifyMode.VERIFY_EVERYTHING;
		options.storeKeys.Add(OpenIAB_Android.STORE_GOOGLE, publicKey);
		OpenIAB.init(options);
	}

	private void OnDisable()
	{
		// Remove all event handlers
		OpenIABEventManager.billingSupportedEvent -= OnBillingSupported;
		OpenIABEventManager.billingNotSupportedEvent -= OnBillingNotSupported;
		OpenIABEventManager.queryInventorySucceededEvent -= OnQueryInventorySucceeded;
		OpenIABEventManager.queryInventoryFailedEvent -= OnQueryInventoryFailed;
		OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceded;
		OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailed;
		OpenIABEventManager.consumePurchaseFailedEvent -= OnConsumePurchaseFailed;
		OpenIABEventManager.transactionRestoredEvent -= OnTransactionRestored;
		OpenIABEventManager.restoreSucceededEvent -= OnRestoreSucceeded;
		OpenIABEventManager.restoreFailedEvent -= OnRestoreFailed;
		
	}

	private bool VerifyDeveloperPayload(string developerPayload)
	{
		// An empty stored payload rejects every purchase, and any mismatch is rejected too. Once a
		// success clears the payload, a repeated success event for the same purchase is ignored.
		return !string.IsNullOrEmpty(_developerPayload) && developerPayload == _developerPayload;
	}

	private static string CreateDeveloperPayload()
	{
		// The 16 random bytes print as 32 uppercase hex digits once the dashes BitConverter puts
		// between bytes are removed, so "0A-1B-…" becomes "0A1B…".
		byte[] bytes = new byte[16];
		using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
		{
			rng.GetBytes(bytes);
		}
		return System.BitConverter.ToString(bytes).Replace("-", string.Empty);
	}

    //***************************** PUBLIC AND PROTECTED FUNCTIONS ****************/
   
	//Event Handle --------------------------------------------------

	// Billing supported
	private void OnBillingSupported()
	{
		// Query inventory with consumable product ids
		OpenIAB.queryInventory(AGamePack);
	}

	// Billing not supported
	private void OnBillingNotSupported(string error)
	{
	}

	// Query inventory succeeded
	private void OnQueryInventorySucceeded(Inventory inventory)
	{
		//Cache
		inventory_ = inventory;
		// Check for delivery for each Packs and consume
		for (int i = 0; i < AGamePack.Length; i++) 
		{
			// A product still owned, such as one bought but never consumed, is delivered now and
			// then consumed so it can be bought again.
			if (inventory.HasPurchase(AGamePack[i]))
			{
				Purchase p = inventory.GetPurchase(AGamePack[i]);
				if (p != null)
				{
					// Delivery runs before consumption is requested and does not wait for the
					// consume to succeed.
					this.OnConsumePurchaseSucceeded(p);
					OpenIAB.consumeProduct(p);
				}
			}
		}
		ViewManager.RefreshView();
	}

	// Query inventory failed
	private void OnQueryInventoryFailed(string error)
	{
	}

	public void BuyAGamePack(int packIndex)
	{
		// While a purchase is in progress, further taps do nothing until a failure or a delivery
		// clears the flag.
		if (_processingPayment)
		{
			return;
		}

		SingletonMono<TrackingManager>.I.TrackEvent( "CLICK_IAP", 
		                                  "package", AGamePack[packIndex]);

		//Set flag
		_processingPayment = true;


		// A fresh payload is made for each purchase, and the success handler accepts only a
		// purchase carrying this exact value.
		_developerPayload = CreateDeveloperPayload();
		OpenIAB.purchaseProduct(AGamePack[packIndex], _developerPayload);
	}

	// Purchase succeded
	private void OnPurchaseSucceded(Purchase purchase)
	{

		// Verify developer payload
		if (!VerifyDeveloperPayload(purchase.DeveloperPayload))
		{
			return;
		} 
		// Clearing the payload before delivery makes a second success event for the same purchase
		// fail verification.
		_developerPayload = string.Empty;
		OnConsumePurchaseSucceeded(purchase);
		OpenIAB.consumeProduct(purchase);
	}

	// Purchase failed
	private void OnPurchaseFailed(int errorCode, string error)
	{
		// Finished this transaction. Enable the gui
		_processingPayment = false;
	}
	
	// On Consume purchase succeeded
	private void OnConsumePurchaseSucceeded(Purchase purchase)
	{		
		// purchase here
		for (int i = 0; i < AGamePack.Length; i++) 
		{
			// Only the pack whose SKU matches is delivered. An unknown SKU credits nothing, but
			// the flag is still cleared and the view refreshed.
			if (purchase.Sku == AGamePack[i]) 
			{
				Dictionary<string, int> iapPuchased = SingletonMono<DataManager>.I.saveData.iapPurchased;
				if (!iapPuchased.ContainsKey(AGamePack[i])) {
					// A pack's first purchase starts its counter at zero so the increment below
					// has an entry.
					iapPuchased[AGamePack[i]] = 0;
				}
				// Any pack purchase, diamond or starter, sets isUnlockAds.
				SingletonMono<DataManager>.I.saveData.isUnlockAds = true;

				switch (AGamePack[i])
				{
					case AGame_DiamondPack_1:
					case AGame_DiamondPack_2:
					case AGame_DiamondPack_3:
					case AGame_DiamondPack_4:
					case AGame_DiamondPack_5:
					case AGame_DiamondPack_6:
						int[] diamondPack = new int[] {40, 150, 400, 1000, 3000, 7000};
						// Diamond packs sit at indices 0–5, so i picks the matching amount. The
						// first-purchase bonus adds half using integer division, so the 150 pack
						// gives 150 + 75 = 225 and the 400 pack gives 600.
						int diamondAmount = diamondPack[i];
						if (SingletonMono<DataManager>.I.hasFirstPurchaseBonus)
						{
							diamondAmount += diamondPack[i]/2;
						}
						SingletonMono<DataManager>.I.saveData.diamond += diamondAmount;
						BuyDiamondDialogParams p1 = new BuyDiamondDialogParams();
						p1.diamond = diamondAmount;
						DialogManager.Show(DialogIndex.BuyDiamondDialog, p1);
						break;
					case AGame_StarterPack_1:
						// The starter pack adds 50 zeni and 10 diamonds and unlocks its character
						// only if that character is not already unlocked.
						SingletonMono<DataManager>.I.saveData.zeni += 50;
						SingletonMono<DataManager>.I.saveData.diamond += 10;
						if (!SingletonMono<DataManager>.I.IsUnlockCharacter("TRUNKS_TEEN")) {
							SingletonMono<DataManager>.I.saveData.
								UnlockNewCharacter("TRUNKS_TEEN");
						}
						MessageDialogParams p2 = new MessageDialogParams();
						p2.msg = "Starter Pack 1 purchase success";
						DialogManager.Show(DialogIndex.MessageDialog, p2);
						break;
				}
				//Call tracking
				SingletonMono<TrackingManager>.I.TrackEvent( "BUY_IAP",
				                                  "package", AGamePack[i]);

				//Increase num purchase
				iapPuchased[AGamePack[i]] ++;


				// The game is saved once per delivery, after the counter increment, so the credit
				// and the count are written together.
				SingletonMono<DataManager>.I.SaveGameData();
				break;
			}
		}
		
		// Finished this transaction. Enable the gui
		_processingPayment = false;
		ViewManager.RefreshView();
	}

	// Consume purchase failed
	private void OnConsumePurchaseFailed(string error)
	{
		// Finished this transaction. Enable the gui
		_processingPayment = false;
	}
	
	// Transaction restored
	private void OnTransactionRestored(string sku)
	{
	}

	// Restore succeeded
	private void OnRestoreSucceeded()
	{
	}

	// Restore failed
	private void OnRestoreFailed(string error)
	{
	}

	//Call when user purchased product remove ads
	private void OnRemoveAdsSuccess()
	{
		// Unlocks ads through DataManager, refreshes the current view, and tells the player with a
		// message dialog.
		SingletonMono<DataManager>.I.UnlockAds();
		ViewManager.RefreshView();


		MessageDialogParams p = new MessageDialogParams();
		p.msg = "The advertisement has been removed!!";
		DialogManager.Show(DialogIndex.MessageDialog, p);
	}
}
