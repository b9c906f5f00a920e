/*
 * Base for pooled dialogs: DialogManager sets dialogID, calls Setup with the show parameters and
 * then WalkIn, calls WalkOut on hide, and unloads the listed textures when the dialog is hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseDialog : CachedMonoBehaviour
{
	public DialogIndex dialogID;
	public List<Texture2D> texturesUnloadWhenDestroy;
	protected RectTransform contentRect;

	void Awake()
	{
		contentRect = transform_.Find ("Content").GetComponent<RectTransform> ();
	}

	public virtual void Setup(DialogParams dialogParams) {}

	public virtual void WalkIn() {}

	public virtual void WalkOut() {}
}
