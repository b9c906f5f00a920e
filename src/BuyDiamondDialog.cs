/*
 * Confirms a diamond purchase. Setup expects a BuyDiamondDialogParams and shows its count as
 * "x600" for 600 diamonds, and OK plays a click and closes the current dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyDiamondDialog : BaseDialog
{
    public Text LBL_DIAMOND;

    public override void Setup(DialogParams dialogParams)
    {
		BuyDiamondDialogParams data = dialogParams as BuyDiamondDialogParams;
        LBL_DIAMOND.text = string.Format("x{0}", data.diamond);
    }

    public void OnOK()
    {
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }
}
