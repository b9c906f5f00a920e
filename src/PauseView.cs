/*
 * Pause overlay. Entering tells the game it paused and freezes time; exit and resume set the time
 * scale back to 1 before leaving.
 */
using UnityEngine;

public class PauseView : View {

    public override bool PreWalkIn() {
        SingletonMono<InGameManager>.I.OnPause();
        // A time scale of 0 stops scaled time, so every way out of this view must restore it to 1.
        Time.timeScale = 0;
        return base.PreWalkIn();
    }

    public void OnHelp() {
        ViewManager.SwitchView(ViewIndex.HelpView);
    }

    public void OnExit() {
        Time.timeScale = 1.0f;
        SingletonMono<GameManager>.I.ClearToMenu();
        ViewManager.BackEmptyWithView(ViewIndex.EmptyView, null, () => {
            SingletonMono<GlobalGUI>.I.loadMainMenu.ShowBackground(SceneIndex.MainScene);
        });
    }

    public void OnResume() {
        Time.timeScale = 1.0f;
        SingletonMono<InGameManager>.I.OnResume();
        ViewManager.BackEmptyWithView(ViewIndex.EmptyView);
    }
}
