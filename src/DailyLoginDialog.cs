/*
 * Daily reward: each Setup call, that is each time the dialog is shown, grants 15 zeni, and OK
 * closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyLoginDialog : BaseDialog
{
	public override void Setup(DialogParams dialogParams)
	{
		SingletonMono<DataManager>.I.AddZeni(15);
	}
	
	public void OnOK()
	{
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
		DialogManager.Hide();
	}
}
