/*
 * Offers the starter pack, and Setup ignores its parameters. Buying closes the dialog before
 * asking ShopManager to purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyStarterPackDialog : BaseDialog
{
    public Text LBL_DIAMOND;
    public Text LBL_ZENI;
    public Image IMG_FIGHTER;

	/// <summary>
	/// Index 6 is the last entry of ShopManager.AGamePack, the starter-pack SKU.
	/// </summary>
	int mIndex = 6;
    public override void Setup(DialogParams dialogParams)
    {
    }

    public void OnOK()
    {
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }

	public void OnBuyIAPPack()
	{
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
		DialogManager.Hide();
		SingletonMono<ShopManager>.I.BuyAGamePack(mIndex);
	}

}
