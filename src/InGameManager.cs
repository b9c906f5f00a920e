using System.Collections;
using UnityEngine;

/// <summary>
/// Battle scene: sets up both fighters and the HUD, starts the fight after Ready and Fight, and
/// turns a knock-out into the match's result.
/// </summary>
public class InGameManager : SingletonMono<InGameManager>
{
    public Fighter player;
    public Fighter npc;

    /// <summary>
    /// True from Fight until a knock-out; pausing keeps it, so resuming goes on fighting.
    /// </summary>
    private bool isFighting;

    IEnumerator Start()
    {
        player.opponent = npc;
        npc.opponent = player;
        player.onKnockOut = npc.onKnockOut = OnKnockOut;
        player.onLanded = npc.onLanded = OnLanded;
        SetupFighter(player, SingletonMono<GameManager>.I.player, SingletonMono<InGameGUI>.I.p1Hub);
        SetupFighter(npc, SingletonMono<GameManager>.I.npc, SingletonMono<InGameGUI>.I.p2Hub);

        SingletonMono<InGameGUI>.I.ExcuteReadyFX();
        yield return new WaitForSeconds(1.5f);
        SingletonMono<InGameGUI>.I.ExcuteFightFX();
        StartFight();
    }

    void Update()
    {
        SingletonMono<InGameGUI>.I.p1Hub.SetHp(player.hp);
        SingletonMono<InGameGUI>.I.p1Hub.SetKi(player.ki);
        SingletonMono<InGameGUI>.I.p2Hub.SetHp(npc.hp);
        SingletonMono<InGameGUI>.I.p2Hub.SetKi(npc.ki);
    }

    private void SetupFighter(Fighter fighter, int fighterIndex, Hub hub)
    {
        fighter.hp = 1f;
        fighter.ki = 0f;
        hub.SetAvatar(ConfigDataManager.configFighter.records[fighterIndex].image);
    }

    private void StartFight()
    {
        isFighting = true;
        player.fighting = true;
        npc.fighting = true;
    }

    private void OnKnockOut(Fighter fallen)
    {
        isFighting = false;
        GameManager gameManager = SingletonMono<GameManager>.I;
        if (fallen == player)
        {
            gameManager.isWin = false;
            SingletonMono<InGameGUI>.I.ExcuteLoseFX();
            SingletonMono<InGameGUI>.I.ActEndFight(false);
            return;
        }

        gameManager.enemyBeaten++;
        if (player.hp >= 1f)
        {
            gameManager.totalBonus += 5;
        }
        // Survival goes on against a new opponent until the player falls.
        if (gameManager.gameMode == GameMode.SURVIVAL)
        {
            SingletonMono<InGameGUI>.I.ActShowNewEnemy();
            return;
        }
        gameManager.isWin = true;
        gameManager.isPrefectWin = player.hp >= 1f;
        SingletonMono<InGameGUI>.I.ExcuteWinFX();
        SingletonMono<InGameGUI>.I.ActEndFight(true);
    }

    private void OnLanded(Fighter fallen)
    {
        SingletonMono<InGameGUI>.I.startShowDeadOne = true;
    }

    public void OnPause()
    {
        player.fighting = false;
        npc.fighting = false;
    }

    public void OnResume()
    {
        if (isFighting)
        {
            StartFight();
        }
    }

    /// <summary>
    /// Refills the fallen player, who fights on against the same opponent.
    /// </summary>
    public void Reborn()
    {
        player.hp = 1f;
        SingletonMono<InGameGUI>.I.menuBtn.SetActive(true);
        StartFight();
    }

    public void CreateNewNpcEnemy()
    {
        GameManager gameManager = SingletonMono<GameManager>.I;
        gameManager.npc = gameManager.PickOpponent();
        SetupFighter(npc, gameManager.npc, SingletonMono<InGameGUI>.I.p2Hub);
        StartFight();
    }

    /// <summary>
    /// Back to the main menu once the match has ended for it, else the battle again.
    /// </summary>
    public void ChangeScene()
    {
        if (SingletonMono<GameManager>.I.isPlaying)
        {
            SingletonMono<GlobalGUI>.I.loadBattle.EnterBattle(() => {
                ViewManager.SwitchView(ViewIndex.EmptyView);
            });
        }
        else
        {
            ViewManager.BackEmptyWithView(ViewIndex.EmptyView, null, () => {
                SingletonMono<GlobalGUI>.I.loadMainMenu.ShowBackground(SceneIndex.MainScene);
            });
        }
    }
}
