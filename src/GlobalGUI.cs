/*
 * Holds scene-independent overlays reachable through the GlobalGUI singleton: loading screens for
 * battle, main menu and UI views, plus a cheat mask and a grayscale material. Each loader fades a
 * CanvasGroup in over 0.3 s, does its work, then fades out and deactivates itself. The two scene
 * loaders start an async scene load only after the fade-in completes and show its progress as a
 * whole percent.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class GlobalGUI : SingletonMono<GlobalGUI>
{
    public LoadBattle loadBattle;
    public LoadMainMenu loadMainMenu;
    public LoadUIView loadUIView;
    public GameObject cheatMask;
    public Material GrayscaleMaterial;
}

//////////////LoadBattle///////////////////

public class LoadBattle : MonoBehaviour
{
	public CanvasGroup canv;
	public Text progressTx;

	public void EnterBattle(Action _callback)
	{
		gameObject.SetActive(true);
		// The scene load starts once the screen is opaque. The callback runs in the same step,
		// right after the coroutine starts, while loading is still under way.
		canv.DOFade(1, 0.3f).OnComplete(()=>
		                                {
			StartCoroutine(StartLoadScene());
			_callback();
		});
	}

	public void HideLoadBattle()
	{
		canv.DOFade(0, 0.3f).OnComplete(()=>
		                                {
			gameObject.SetActive(false);
		});
	}

	IEnumerator StartLoadScene()
	{
		AsyncOperation async = SceneManager.LoadSceneAsync(SceneIndex.Battle);
		int percent = 0;
		while (percent < 100) 
		{
			// Progress is truncated, so 0.457 shows as 45%. The loop polls once per frame and
			// fades the screen out once it reads 100.
			percent = (int) (async.progress * 100);
			progressTx.text = string.Format("{0}%", percent);
			yield return null;
		}
		HideLoadBattle();
	}
}
////////////////////////////////

public class LoadMainMenu : MonoBehaviour
{
	public CanvasGroup canv;
	public Text progressTx;
	
	public void ShowBackground(int _insceneIndex) 
	{
		gameObject.SetActive(true);
		canv.DOFade(1, 0.3f).OnComplete(()=> 
		                                {
			//Load mainscene
			StartCoroutine(LoadScene(_insceneIndex));
		});
	}

	public void HideBackground()
	{
		canv.DOFade(0, 0.3f).OnComplete(()=>
		                                {
			gameObject.SetActive(false);
		});
	}

	IEnumerator LoadScene(int _index)
	{
		AsyncOperation async = SceneManager.LoadSceneAsync(_index);
		int percent = 0;
		while (percent < 100) 
		{
			// Same truncation as the battle loader, so a progress of 0.9 shows 90%, and the
			// fade-out waits for 100.
			percent = (int) (async.progress * 100);
			progressTx.text = string.Format("{0}%", percent);
			yield return null;
		}
		HideBackground();
	}
}
///////////////////////////////////

public class LoadUIView : MonoBehaviour
{
	public CanvasGroup canv;

	public void StartoadView(Action _callback = null) 
	{
		gameObject.SetActive(true);
		// The callback, if any, runs once the view is fully opaque.
		canv.DOFade(1, 0.3f).OnComplete(()=> 
		{
			if(_callback != null) _callback();
		});
	}

	public void EndLoadView(Action _callback = null)
	{
		canv.DOFade(0, 0.3f).OnComplete(()=>
		{
			// Here the callback runs after the fade-out but before the object is deactivated.
			if(_callback != null) _callback();
			gameObject.SetActive(false);
		});
	}
}
///////////////////////////
