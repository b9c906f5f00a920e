/*
 * Switches 2D menu screens: ShowUI activates only the UIList entry whose index equals the enum
 * value, so SHOP (3) shows UIList[3] and hides the rest.
 */
using UnityEngine;

public class UI2DManager : SingletonMono<UI2DManager>
{
    public GameObject[] UIList;

    public void ShowUI(UI2D ui)
    {
        int uiIndex = (int) ui;
        for (int i = 0; i < UIList.Length; i++)
        {
            UIList[i].SetActive(i == uiIndex);
        }
    }

    /// <summary>
    /// These values must follow UIList order, and a value past the list's end hides every entry.
    /// </summary>
    public enum UI2D {  MENU = 0,
                        ARCADE = 1,
                        VERSUS = 2,
                        SHOP = 3,
                        SELECTMODE = 4
    }
	
}
