// Stand-in for the Unity engine's UI Text: a label.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
