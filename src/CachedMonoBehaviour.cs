using UnityEngine;

/// <summary>
/// MonoBehaviour that keeps its transform in transform_ after the first use.
/// </summary>
public class CachedMonoBehaviour : MonoBehaviour
{
    private Transform cachedTransform;

    public Transform transform_
    {
        get
        {
            if (cachedTransform == null)
            {
                cachedTransform = transform;
            }
            return cachedTransform;
        }
    }
}
