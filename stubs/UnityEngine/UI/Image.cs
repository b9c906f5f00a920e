// Stand-in for the Unity engine's UI Image: a sprite with fill, material and aspect settings.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        public Material material;
        public bool preserveAspect;
    }
}
