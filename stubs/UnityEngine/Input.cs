// Stand-in for the Unity engine's Input: a key is down for the frame that the host holds it.
namespace UnityEngine
{
    public static class Input
    {
        public static bool GetKey(KeyCode key)
        {
            return Host.heldKey == key;
        }
    }

    public enum KeyCode
    {
        None,
        Escape
    }
}
