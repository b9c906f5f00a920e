using UnityEngine;

/// <summary>
/// Battle camera: moves to look at one fighter or the other.
/// </summary>
public class CameraFxHandle : SingletonMono<CameraFxHandle>
{
    public void ShowP1()
    {
        LookAt(SingletonMono<InGameManager>.I.player);
    }

    public void ShowP2()
    {
        LookAt(SingletonMono<InGameManager>.I.npc);
    }

    private void LookAt(Fighter fighter)
    {
        Vector3 target = fighter.transform.localPosition;
        transform.localPosition = new Vector3(target.x, target.y, transform.localPosition.z);
    }
}
