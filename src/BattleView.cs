/*
 * View with no overrides, so it keeps the base class's no-op hooks.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleView : View 
{

}
