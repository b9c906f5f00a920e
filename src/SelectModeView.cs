/*
 * A view where choosing a mode stores it in GameManager, plays a click and, through the global
 * load screen, switches to ArcadeView. Going back plays the back sound and returns to MenuView the
 * same way.
 */
using UnityEngine;

/// <summary>
/// Game mode choice between the main menu and the fighter select.
/// </summary>
public class SelectModeView : View
{
    public override bool PreWalkIn()
    {
        // The 2D select-mode layer is shown before the base walk-in runs.
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.SELECTMODE);
        return base.PreWalkIn();
    }

    public override void WalkedIn()
    {
        // This ends the load screen that ChooseMode or OnBack started elsewhere.
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView();
    }

    public void OnArcade()
    {
        ChooseMode(GameMode.ARCADE);
    }

    public void OnVersus()
    {
        ChooseMode(GameMode.VERSUS);
    }

    public void OnSurvival()
    {
        ChooseMode(GameMode.SURVIVAL);
    }

    public void OnBossBattle()
    {
        ChooseMode(GameMode.BOSS_BATTLE);
    }

    private void ChooseMode(GameMode mode)
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GameManager>.I.gameMode = mode;
        // The mode is set before loading starts; the switch to ArcadeView waits for the load
        // screen's callback.
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => ViewManager.SwitchView(ViewIndex.ArcadeView));
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => ViewManager.BackEmptyWithView(ViewIndex.MenuView));
    }
}
