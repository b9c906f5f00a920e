/*
 * Switches full-screen views spawned from a PathologicalGames spawn pool and keeps a back-stack of
 * view IDs. Init maps each ViewIndex to its prefab name and opens the starting view. A switch
 * updates stackView, walks the current view out through its hooks and despawns it. It then spawns
 * the next view, parks it off screen for Setup and walks it in. The walk coroutines are started by
 * name so that a new switch can stop them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ViewManager : SingletonMono<ViewManager> 
{
    /// <summary>
    /// Target of the latest switch; its inspector value is the first view that Init opens.
    /// </summary>
    public ViewIndex currentViewIndex;
    /// <summary>
    /// History of views to return to, newest last. It is static so the static switch methods can
    /// reach it, and Init resets it.
    /// </summary>
    public static List<ViewIndex> stackView = new List<ViewIndex>();
    private Dictionary<ViewIndex, string> viewDictionary;
    private View currentView;
    private View nextView;
    private ViewParams paramSwitchView;
    private PathologicalGames.SpawnPool viewPool;
    private System.Action switchAction;
    
    /// <summary>
    /// Far off-screen parking spot where a freshly spawned view stays while Setup runs.
    /// </summary>
    private Vector3 standByPos = new Vector3(-1000000, 0, 0);
    private Vector3 originPos = Vector3.zero;
    
    void Start()
    {
        StartCoroutine(Init());
    }
    
    IEnumerator Init()
    {
        // Waits for the end of the first frame before fetching the pool and opening the first
        // view.
        yield return new WaitForEndOfFrame();
        
        viewDictionary = new Dictionary<ViewIndex, string>();
        stackView = new List<ViewIndex>();
        
        viewDictionary[ViewIndex.EmptyView] = "EmptyView";
        viewDictionary[ViewIndex.MenuView] = "MenuView";
        viewDictionary[ViewIndex.ArcadeView] = "ArcadeView";
        viewDictionary[ViewIndex.VersusView] = "VersusView";
        viewDictionary[ViewIndex.PrepareFightView] = "PrepareFightView";
        viewDictionary[ViewIndex.SettingView] = "SettingView";
        viewDictionary[ViewIndex.CreditView] = "CreditView";
        viewDictionary[ViewIndex.PauseView] = "PauseView";
        viewDictionary[ViewIndex.HelpView] = "HelpView";
        viewDictionary[ViewIndex.SelectModeView] = "SelectModeView";
        viewDictionary[ViewIndex.ShopView] = "ShopView";
        viewDictionary[ViewIndex.RewardView] = "RewardView";
        viewDictionary[ViewIndex.IAPShopView] = "IAPShopView";
        viewDictionary[ViewIndex.TutorialView] = "TutorialView";
        viewDictionary[ViewIndex.CasinoView] = "CasinoView";
        
        // Every view prefab named above is spawned from the pool named "ViewManager".
        viewPool = PathologicalGames.PoolManager.Pools["ViewManager"];
        SwitchView(currentViewIndex);
    }
    
    public static void SwitchPrevious(ViewParams viewParams = null,System.Action switchAction = null)
    {
        // Requires a non-empty stack. The top entry is not removed here; _SwitchView pops it
        // because it equals the target.
        var previousViewIndex = stackView.Count - 1;
        ViewIndex viewID = stackView[previousViewIndex];
        SwitchView (viewID, viewParams, switchAction);
    }
    
    public static void BackEmptyWithView(ViewIndex viewID, ViewParams viewParams = null, System.Action switchAction = null)
    {
        // Afterwards _SwitchView still pushes the view being left, so the stack ends with that one
        // entry.
        stackView.Clear ();
        SwitchView (viewID, viewParams, switchAction);
    }
    
    public static void SwitchView(System.Action switchAction)
    {
        // Switches to the blank view and runs switchAction once it has walked in.
        SwitchView (ViewIndex.EmptyView, null, switchAction);
    }
    
    public static void SwitchView(ViewIndex viewID)
    {
        SingletonMono<ViewManager>.I._SwitchView (viewID, null, null);
    }
    
    public static void SwitchView(ViewIndex viewID, System.Action switchAction)
    {
        SingletonMono<ViewManager>.I._SwitchView (viewID, null, switchAction);
    }
    
    public static void SwitchView(ViewIndex viewID, ViewParams viewParams, System.Action switchAction = null)
    {
        SingletonMono<ViewManager>.I._SwitchView (viewID, viewParams, switchAction);
    }
    
    private void _SwitchView(ViewIndex viewID, ViewParams viewParams, System.Action _switchAction)
    {
        // Stopping by name works because both coroutines are started with the string overload. An
        // interrupted walk-out restarts from PreWalkOut on the view that is still current.
        StopCoroutine("ExecuteWalkIn");
        StopCoroutine("ExecuteWalkOut");
        currentViewIndex = viewID;
        paramSwitchView = viewParams;
        switchAction = _switchAction;
        
        // Example: going from Menu to Arcade pushes Menu onto the empty stack. Arcade to Shop
        // pushes Arcade, giving Menu, Arcade. Switching back to Arcade finds it on top and pops
        // it, leaving Menu.
        if (stackView.Count > 0)
        {
            var previousViewIndex = stackView.Count - 1;
 
            if (stackView[previousViewIndex] == currentViewIndex)
            {
                stackView.RemoveAt(previousViewIndex);
            }
            // A view still walking out from an earlier switch is on top already.
            else if (currentView != null && stackView[previousViewIndex] != currentView.viewID)
            {
                stackView.Add(currentView.viewID);
            }
        }
        else if (currentView != null)
        {
            stackView.Add(currentView.viewID);
        }
        
        // With no view on screen, as on the first switch, the next view loads at once; otherwise
        // it loads at the end of ExecuteWalkOut.
        if (currentView == null)
        {
            LoadNextView();
        }
        else
        {
            StartCoroutine("ExecuteWalkOut");
        }
    }
    
    public static void RefreshView()
    {
        SingletonMono<ViewManager>.I._RefreshView();
    }
    
    private void _RefreshView()
    {
        if (currentView != null)
        {
            currentView.Refresh();
        }
    }
    
    private void LoadNextView()
    {        
        // Despawns any view that was spawned but not yet walked in, so only one waits at a time.
        if (nextView != null)
        {
            viewPool.Despawn(nextView.transform);
        }
        
        // The prefab name comes from viewDictionary, and an index missing from it throws
        // KeyNotFoundException.
        nextView = viewPool.Spawn(viewDictionary[currentViewIndex]).GetComponent<View>();
        
        if (nextView == null)
        {
            Debug.LogError("[ViewManager] Not found "+currentViewIndex); 
            return;
        }
        
        // Setup runs while the view sits at the standby position, before it is moved on screen.
        MoveViewToStandByViewsArea(nextView);
        nextView.Setup(paramSwitchView);
        StartCoroutine("ExecuteWalkIn");
    }
    
    IEnumerator ExecuteWalkIn()
    {        
        currentView = nextView;
        // _SwitchView later pushes this stamped ID onto stackView.
        currentView.viewID = currentViewIndex;
        nextView = null;
        
        // The returned bool is not checked.
        currentView.PreWalkIn();
        
        MoveViewToCamera(currentView);
        
        // WalkIn returns its animation length in seconds; WalkedIn and then switchAction run only
        // after that wait.
        yield return new WaitForSeconds(currentView.WalkIn());       
        currentView.WalkedIn();
        
        if (switchAction != null)
            switchAction();
    }
    
    IEnumerator ExecuteWalkOut()
    {           
        // The hooks run in the order PreWalkOut, WalkOut's delay, WalkedOut and SwitchingView,
        // with a frame between the later steps.
        currentView.PreWalkOut();

        yield return new WaitForSeconds(currentView.WalkOut());
        currentView.WalkedOut();
        
        yield return null;
        
        currentView.SwitchingView();
        
        yield return null;       
        
        if (currentView != null)
        {     
            // Textures listed on the view are unloaded before the view returns to the pool.
            foreach (Texture2D tex in currentView.texturesUnloadWhenDestroy)
            {
                if (tex != null)
                {
                    Resources.UnloadAsset(tex);
                }
            }

            viewPool.Despawn(currentView.transform);
        }
        
        // Cleared before LoadNextView, so a switch arriving in the next frame loads directly
        // instead of walking out a despawned view.
        currentView = null;
        yield return null;
        
        UnloadResources();
        LoadNextView();
        yield return null;
    }
    
    void UnloadResources(bool forceUnload = false)
    {      
    }
    
    private void MoveViewToStandByViewsArea(View view)
    {
        // Both helpers reparent the view under this manager and reset its scale; they differ only
        // in position.
        view.transform.SetParent(gameObject.transform);
        view.transform.localScale = Vector3.one;
        view.transform.localPosition = standByPos;
    }
    
    private void MoveViewToCamera(View view)
    {
        view.transform.SetParent(gameObject.transform);        
        view.transform.localScale = Vector3.one;
        view.transform.localPosition = originPos;
    }
}
