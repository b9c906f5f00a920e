/*
 * Shop screen that shows the zeni and diamond balances, hides the starter pack once it is bought,
 * and trades diamonds for zeni. Entering shows the shop UI, starts the arcade music and ends the
 * loading overlay; leaving stops the music. Real-money packs are passed to ShopManager.
 * Diamond-for-zeni trades are done here and then refresh the active view.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPShopView: View {

	public GameObject OBJ_STARTER_PACK;
    public Text LBL_ZENIE;
    public Text LBL_DIAMOND;


    public GameObject[] OBJ_FIRSTPURCHASE;

    public override void Setup(ViewParams viewParams) {
        Refresh();
    }

    public override bool PreWalkIn() {
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.SHOP);
        return base.PreWalkIn();
    }

    public override void WalkedIn() {
        SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.ARCADE);
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView();
    }

    public override void WalkedOut() {
        SingletonMono<AudioManager>.I.StopMusic();
    }

    public override void Refresh() {
        LBL_ZENIE.text = string.Format("x{0}", SingletonMono<DataManager>.I.zeni);
        LBL_DIAMOND.text = string.Format("x{0}", SingletonMono<DataManager>.I.diamond);

        // The pack counts as bought only when its key exists with a count above zero; a missing
        // key or a zero keeps the offer visible.
        if (SingletonMono<DataManager>.I.saveData.iapPurchased.ContainsKey(ShopManager.AGame_StarterPack_1) 
            && SingletonMono<DataManager>.I.saveData.iapPurchased[ShopManager.AGame_StarterPack_1] > 0) {
            OBJ_STARTER_PACK.SetActive(false);
        }
        else {
            OBJ_STARTER_PACK.SetActive(true);
        }

        // Every first-purchase badge follows the single DataManager flag.
        bool firstPurchase = SingletonMono<DataManager>.I.hasFirstPurchaseBonus;
        for (int i = 0; i < OBJ_FIRSTPURCHASE.Length; i++) {
            OBJ_FIRSTPURCHASE[i].SetActive(firstPurchase);
        }
    }

    public void OnBuyAds() {
    }

    /// <summary>
    /// Costs 40 diamonds for 100 zeni; OnBuyZenie1 costs 200 for 600.
    /// </summary>
    public void OnBuyZeni0() {
        OnBuyZeniResult(40, 100);
    }

    public void OnBuyZenie1() {
        OnBuyZeniResult(200, 600);
    }

    public void OnBuyIAPPack(int index) {
        SingletonMono<ShopManager>.I.BuyAGamePack(index);
    }

    private void OnBuyZeniResult(int diamondPrice, int zenieReward) {
        // With fewer diamonds than the price, e.g. 30 against 40, a message shows and nothing is
        // spent or added.
        if (SingletonMono<DataManager>.I.diamond < diamondPrice) {
            MessageDialogParams param = new MessageDialogParams();
            param.msg = "You don't have enough resources to buy!!";
            DialogManager.Show(DialogIndex.MessageDialog, param);
            return;
        }

        SingletonMono<DataManager>.I.SpendDiamond(diamondPrice);
        SingletonMono<DataManager>.I.AddZeni(zenieReward);

        // Asks the view manager to refresh so the balance labels can reflect the trade before the
        // result dialog opens.
        ViewManager.RefreshView();

        BuyZeniDialogParams dialogParams = new BuyZeniDialogParams();
        dialogParams.zeni = zenieReward;
        DialogManager.Show(DialogIndex.BuyZeniDialog, dialogParams);
    }

    public void OnBack() {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        // The switch back happens only inside the loading overlay's callback.
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => {
            ViewManager.SwitchPrevious();
        });
    }
}
