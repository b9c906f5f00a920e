/*
 * Empty argument type that ViewManager passes to each view's Setup.
 */
using UnityEngine;

public class ViewParams
{

}
