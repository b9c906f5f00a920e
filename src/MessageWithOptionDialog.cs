/*
 * Message dialog with one extra option button. Setup fills in the texts and rewires the button to
 * close the dialog and then run the caller's optional callback, while OnBack only closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageWithOptionDialog : BaseDialog
{
    public Text msg;
    public Text optionText;
    public Button optionButton;
    private System.Action OnOptionButton;

    #region implemented abstract members of BaseDialog

    public override void Setup(DialogParams dialogParams)
    {
        // The as cast yields null unless a MessageWithOptionDialogParams is passed.
        var messageParams = dialogParams as MessageWithOptionDialogParams;
        msg.text = messageParams.msg;
        OnOptionButton = messageParams.OnOptionButton;

        // Setup may run on a dialog that was shown before; clearing leaves one listener, so the
        // callback fires once per click.
        optionButton.onClick.RemoveAllListeners();
        optionButton.onClick.AddListener(() =>
            {
                SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
                DialogManager.Hide();

                if (OnOptionButton != null)
                    OnOptionButton();
            });
        optionText.text = messageParams.option;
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
