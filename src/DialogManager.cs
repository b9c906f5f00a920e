/*
 * Keeps a stack of dialogs spawned from the "DialogManager" pool. Show spawns the prefab mapped
 * from a DialogIndex, parents it under this object, runs Setup and then WalkIn, and makes it
 * current. Hide accepts only the current, topmost dialog. It runs WalkOut, despawns the dialog and
 * unloads its listed textures and unused assets, and the dialog beneath becomes current and walks
 * in again. The pool, map and stack stay null until Init runs at the end of the first frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using PathologicalGames;

public class DialogManager : SingletonMono<DialogManager>
{
	private Dictionary<DialogIndex, string> dialogDictionary;
	private List<BaseDialog> dialogStack;
	private BaseDialog currentDialog;
	private SpawnPool dialogPool;

	public static BaseDialog CurrentDialog()
	{
		return SingletonMono<DialogManager>.I.currentDialog;
	}

	/// <summary>
	/// Setup is deferred until the end of the first frame, so Show or Hide called earlier finds no
	/// pool, map or stack.
	/// </summary>
	IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();
		Init ();
	}

	private void Init()
	{
		dialogPool = PoolManager.Pools ["DialogManager"];
		dialogDictionary = new Dictionary<DialogIndex, string>();
		dialogDictionary[DialogIndex.MessageDialog] = "MessageDialog";
		dialogDictionary[DialogIndex.ExitGameDialog] = "ExitGameDialog";
		dialogDictionary[DialogIndex.DailyLoginDialog] = "DailyLoginDialog";
		dialogDictionary[DialogIndex.BuyZeniDialog] = "BuyZeniDialog";
		dialogDictionary[DialogIndex.MessageWithOptionDialog] = "MessageWithOptionDialog";
		dialogDictionary[DialogIndex.BuyDiamondDialog] = "BuyDiamondDialog";
		dialogDictionary[DialogIndex.BuyStarterPackDialog] = "BuyStarterPackDialog";
		dialogDictionary[DialogIndex.YesNoDialog] = "YesNoDialog";

		dialogStack = new List<BaseDialog>();
		currentDialog = null;
	}

	public static void Show(DialogIndex dialogID)
	{
		Show(dialogID, null);
	}

	public static void Show(DialogIndex dialogID, DialogParams @params)
	{
		SingletonMono<DialogManager>.I._Show(dialogID, @params);
	}

	private void _Show(DialogIndex dialogID, DialogParams @params)
	{
		// A DialogIndex with no entry in the map throws KeyNotFoundException here, before the null
		// check below.
		BaseDialog dialog = dialogPool.Spawn(dialogDictionary[dialogID]).GetComponent<BaseDialog>();
		
		// Show failed
		if (dialog == null) 
		{
			Debug.LogError("View prefab not found " + dialogID);
			return;
		}
		// Set parrent and reset position
		dialog.transform_.SetParent(gameObject.transform);
		// Each show starts at unit scale, centred on the manager.
		dialog.transform_.localScale = Vector3.one;
		dialog.transform_.localPosition = Vector3.zero;

		dialog.dialogID = dialogID;
		dialog.Setup(@params);

		// The dialog is pushed and made current first because ExecuteWalkIn runs immediately up to
		// its first yield and calls WalkIn on currentDialog.
		dialogStack.Add(dialog);
		currentDialog = dialog;
		StartCoroutine("ExecuteWalkIn");
	}


	public static void Hide()
	{
		DialogManager.HideAndRun(SingletonMono<DialogManager>.I.currentDialog, null);
	}

	public static void Hide(BaseDialog dialog)
	{
		DialogManager.HideAndRun(dialog, null);
	}

	public static void HideAndRun(BaseDialog dialog, System.Action callback)
	{
		SingletonMono<DialogManager>.I._Hide(dialog, callback);
	}

	private void _Hide(BaseDialog dialog, System.Action callback)
	{
		// A null dialog is ignored, as when Hide is called with nothing shown. A dialog lower in
		// the stack is refused below, with both ids logged.
		if (dialog == null)
		{
			return;
		}
		if (dialog != currentDialog)
		{
			Debug.LogError("[DialogManager] Hide wrong dialog!!!");
			Debug.LogError("Current dialog: " + ((currentDialog != null) ? currentDialog.dialogID : DialogIndex.None));
			Debug.LogError("Hide dialog: " + dialog.dialogID);

			return;
		}

		// This starts before currentDialog moves, so WalkOut runs right away on the dialog being
		// hidden.
		StartCoroutine( ExecuteWalkOut() );
		dialogStack.Remove(dialog);
		if (dialogPool.IsSpawned(dialog.gameObject.transform))
		{
			dialogPool.Despawn(dialog.gameObject.transform);
		}
		Resources.UnloadUnusedAssets ();
		// currentDialog still refers to the hidden dialog here, so its own texture list is the one
		// unloaded.
		if (currentDialog != null) 
		{
			for (int i = 0; i < currentDialog.texturesUnloadWhenDestroy.Count; i++) 
			{
				if(currentDialog.texturesUnloadWhenDestroy[i] != null) Resources.UnloadAsset(currentDialog.texturesUnloadWhenDestroy[i]);
			}
			Resources.UnloadUnusedAssets();
		}	

		// The previous dialog is restored as current and walks in again; with none left, no
		// dialog is current.
		if (dialogStack.Count > 0) {
			currentDialog = dialogStack[dialogStack.Count - 1];
			StartCoroutine("ExecuteWalkIn");
		} else {
			currentDialog = null;
		}
		// The callback runs after the stack is updated, so a dialog it shows stacks above the
		// restored one.
		if (callback != null) {
			callback();
		}
	}

	/// <summary>
	/// Both coroutines finish in the frame they start and act on whatever currentDialog is at that
	/// moment.
	/// </summary>
	private IEnumerator ExecuteWalkIn()
	{
		if (currentDialog != null)
		{
			currentDialog.WalkIn();
		}
		yield break;
	}

	private IEnumerator ExecuteWalkOut()
	{
		if (currentDialog != null)
		{
			currentDialog.WalkOut();
		}
		yield break;
	}

}

//Declare field dialog: Base dialog params--------------
public class DialogParams
{
}

//fill dialog
public class MessageDialogParams: DialogParams {
	public string msg;
}

public class MessageWithOptionDialogParams: DialogParams {
	public string msg;
	public Action OnOptionButton;
	public string option;
}

public class BuyZeniDialogParams: DialogParams {
	public int zeni;
}

public class BuyDiamondDialogParams: DialogParams {
	public int diamond;
}

public class BuyStarterPackDialogParams: DialogParams {
	public int zeni;
	public int diamond;
	public string fighter;
}

public class YesNoDialogParams: DialogParams {
	public string msg;
	public Action OnYesOption;
	public Action OnNoOption;
}
