/*
 * Dialog that shows a single message from MessageDialogParams and closes with a click sound when
 * its back button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageDialog : BaseDialog 
{
    public Text msg;

    #region implemented abstract members of BaseDialog

    public override void Setup (DialogParams dialogParams)
	{
        // Any other params type makes the as cast yield null.
        var messageParams = dialogParams as MessageDialogParams;
        msg.text = messageParams.msg;
	}
    #endregion

    #region Button process

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);

        DialogManager.Hide();        
    }

    #endregion
}
