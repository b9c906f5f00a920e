/*
 * Quit prompt: OK quits the application with no click sound, and Cancel plays a click and closes
 * the dialog.
 */
using UnityEngine;

public class ExitGameDialog : BaseDialog
{
    public void OnOK()
    {
        Application.Quit();
    }

    public void OnCancel()
    {
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }
}
