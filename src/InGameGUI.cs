/*
 * Drives the battle HUD and round effects. Coroutines scale the ready, fight and KO images with
 * DOTween and toggle the win or lose banners. The end-of-fight and new-enemy sequences move the
 * camera between fighters and wait for startShowDeadOne to be set true elsewhere. They then switch
 * to the reward view or create the next NPC enemy.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class InGameGUI : SingletonMono<InGameGUI>
{
    //Declare
    public Hub p1Hub;
    public Hub p2Hub;

    public Transform readyImg;
    public Transform fightImg;
    public Transform koImg;
    public Transform winImg;
    public Transform loseImg;

    public GameObject menuBtn;

    //Animation
    public GameObject pushBtn;
    public bool startShowDeadOne = false;

    public void ExcuteReadyFX()
    {
        base.StartCoroutine(ReadyFX());
    }

    /// <summary>
    /// readyImg must already be active. It grows to full size in 0.2 s, holds about a second,
    /// shrinks, and is hidden once the shrink has had time to finish.
    /// </summary>
    IEnumerator ReadyFX()
    {
        readyImg.DOScale(1,0.2f);
        yield return new WaitForSeconds(1);
        readyImg.DOScale(0,0.2f);
        yield return new WaitForSeconds(0.5f);
        readyImg.gameObject.SetActive(false);        
    }

    public void ExcuteFightFX()
    {
        base.StartCoroutine(FightFX());       
    }

    IEnumerator FightFX()
    {
        fightImg.gameObject.SetActive(true);
        // Resetting the scale to zero makes the pop-in replay every time the effect runs.
        fightImg.transform.localScale = Vector3.zero;
        fightImg.DOScale(1, 0.2f);
        yield return new WaitForSeconds(1);
        fightImg.gameObject.SetActive(false);
    }

    public void ExcuteWinFX()
    {
        base.StartCoroutine(WinFX());
    }

    IEnumerator WinFX()
    {

        // The KO image appears at once but scales up only after a second, and the win banner
        // replaces it three seconds in. LoseFX follows the same timing.
        koImg.gameObject.SetActive(true);
        yield return new WaitForSeconds(1);
        koImg.DOScale(1, 0.2f);
        yield return new WaitForSeconds(2);
        koImg.gameObject.SetActive(false);
        winImg.gameObject.SetActive(true);
    }

    public void ExcuteLoseFX()
    {
        base.StartCoroutine(LoseFX()); 
    }

    IEnumerator LoseFX()
    {
		koImg.gameObject.SetActive(true);
        yield return new WaitForSeconds(1);
        koImg.DOScale(1, 0.2f);
        yield return new WaitForSeconds(2);
        koImg.gameObject.SetActive(false);
        loseImg.gameObject.SetActive(true);
    }

    public void OnPause()
    {
        ViewManager.SwitchView(ViewIndex.PauseView);
    }

    /// <summary>
    /// Hides the end-of-round images. The ready and fight images hide themselves in their own
    /// coroutines.
    /// </summary>
    public void HideAll()
    {
        koImg.gameObject.SetActive(false);
        loseImg.gameObject.SetActive(false);
        winImg.gameObject.SetActive(false);
    }

    #region Actions
    public void ActEndFight(bool isPlayerWin)
    {
        // The flag is cleared first so a true left over from an earlier sequence cannot skip the
        // wait below. The menu button stays hidden from here on.
        startShowDeadOne = false;
        menuBtn.SetActive(false);
        if (isPlayerWin)
        {
            base.StartCoroutine( ActPlayerWin () );
        }
        else
        {
            base.StartCoroutine( ActNPCWin () );
        }       
    }

    /// <summary>
    /// When the player wins, the camera shows P2, waits for startShowDeadOne, shows P1 after 3 s,
    /// and opens the reward view 3 s later. ActNPCWin mirrors this with the fighters swapped.
    /// </summary>
    IEnumerator ActPlayerWin()
    {
        CameraFxHandle.I.ShowP2();
        while (!startShowDeadOne) yield return null;
        yield return new WaitForSeconds(3);
        CameraFxHandle.I.ShowP1();
        yield return new WaitForSeconds(3);
        ViewManager.SwitchView(ViewIndex.RewardView);
    }

    IEnumerator ActNPCWin()
    {
        CameraFxHandle.I.ShowP1();
        while (!startShowDeadOne) yield return null;
        yield return new WaitForSeconds(3);
        CameraFxHandle.I.ShowP2();
        yield return new WaitForSeconds(3);
        ViewManager.SwitchView(ViewIndex.RewardView);
    }

    public void ActShowNewEnemy()
    {
        startShowDeadOne = false;
        base.StartCoroutine( ShowNewEnemy () );
    }

    /// <summary>
    /// The next enemy is created one second after the flag is raised.
    /// </summary>
    IEnumerator ShowNewEnemy()
    {
        CameraFxHandle.I.ShowP2();
        while (!startShowDeadOne) yield return null;
        yield return new WaitForSeconds(1);
        InGameManager.I.CreateNewNpcEnemy();
    }
    #endregion
}
