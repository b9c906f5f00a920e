// Stand-in for the Unity engine's Time: the frame's scaled length and the time scale.
namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;

        public static float deltaTime { get; internal set; }
    }
}
