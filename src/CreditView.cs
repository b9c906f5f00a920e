/*
 * Credits screen that ends the loading overlay once shown; on close it plays the back sound and
 * returns to the previous view on the stack.
 */
using UnityEngine;

public class CreditView : View 
{
    #region implemented abstract members of View

    public override void WalkedIn()
    {
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView();
    }

    #endregion

    public void OnClose()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView( ()=> ViewManager.SwitchPrevious());
    }
}
