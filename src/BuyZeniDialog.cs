/*
 * Confirms a zeni grant. Setup expects a BuyZeniDialogParams and shows "x400" for 400 zeni, and OK
 * plays a click and closes the current dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyZeniDialog : BaseDialog
{
    public Text LBL_ZENI;
    public override void Setup(DialogParams dialogParams)
    {
		BuyZeniDialogParams data = dialogParams as BuyZeniDialogParams;
		LBL_ZENI.text = string.Format("x{0}", data.zeni);
    }

    public void OnOK()
    {
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }
}
