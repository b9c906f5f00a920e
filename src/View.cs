/*
 * Base for every screen that ViewManager spawns, and each hook here is a no-op. ViewManager calls
 * Setup and PreWalkIn, waits WalkIn seconds, then calls WalkedIn. When leaving, it calls
 * PreWalkOut, waits WalkOut seconds, then calls WalkedOut and SwitchingView.
 */
using UnityEngine;

public class View : MonoBehaviour 
{
    /// <summary>
    /// Overwritten by ViewManager on walk-in and pushed onto its back-stack.
    /// </summary>
    public ViewIndex viewID;
    /// <summary>
    /// Textures that ViewManager unloads when the view is despawned.
    /// </summary>
    public Texture2D[] texturesUnloadWhenDestroy;
    public virtual void Setup(ViewParams viewParams)
    {
        
    }
    
    public virtual void Refresh()
    {
        
    }
    
    public void SwitchingView()
    {
    }
    
    public virtual bool PreWalkIn()
    {
        return true;
    }
    
    public virtual bool PreWalkOut()
    {
        return true;
    }
    
    public virtual void WalkedIn()
    {
        
    }
    
    public virtual void WalkedOut()
    {
        
    }
    
    public virtual float WalkIn()
    {
        return 0.0f;
    }
    
    public virtual float WalkOut()
    {
        return 0.0f;  
    }
}
