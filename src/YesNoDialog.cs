/*
 * Yes/no dialog that shows a message and stores two optional callbacks from YesNoDialogParams.
 * Each button plays a click, hides the dialog, then runs its callback if one was given.
 */
using UnityEngine;
using UnityEngine.UI;

public class YesNoDialog : BaseDialog
{
    public Text msg;
    private System.Action OnYesButton;
    private System.Action OnNoButton;
    #region implemented abstract members of BaseDialog

    public override void Setup(DialogParams dialogParams)
    {
        // Callers must pass YesNoDialogParams, since the as cast yields null for any other type.
        var yesNoParams = dialogParams as YesNoDialogParams;
        msg.text = yesNoParams.msg;
        OnYesButton = yesNoParams.OnYesOption;
        OnNoButton = yesNoParams.OnNoOption;
    }

    #endregion

    #region Button process

    public void OnYes()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        
        // Hiding first means the callback runs with the dialog already hidden.
        DialogManager.Hide();    
        if (OnYesButton != null)
            OnYesButton();
    }

    public void OnNo()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        
        DialogManager.Hide();  
        if (OnNoButton != null)
            OnNoButton();
    }

    #endregion
}
