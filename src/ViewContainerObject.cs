/*
 * Component type deriving from CachedMonoBehaviour that adds no members.
 */
using UnityEngine;

public class ViewContainerObject : CachedMonoBehaviour 
{

}
