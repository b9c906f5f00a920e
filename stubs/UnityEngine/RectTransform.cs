// Stand-in for the Unity engine's RectTransform: every GameObject's transform here is one.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }
}
