using UnityEngine;

/// <summary>
/// Base of the managers: I is the live instance of T in the scene, looked up again once the one
/// it held is destroyed.
/// </summary>
public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T I
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
