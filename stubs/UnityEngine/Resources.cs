// Stand-in for the Unity engine's Resources: a Sprite for Resources/<path>.png and a TextAsset for
// Resources/<path>.json beside the program, else null.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (typeof(T) == typeof(Sprite) && File.Exists(file + ".png"))
            {
                return (T) (Object) new Sprite { name = Path.GetFileName(path) };
            }
            if (typeof(T) == typeof(TextAsset) && File.Exists(file + ".json"))
            {
                return (T) (Object) new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ".json") };
            }
            return null;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
        }

        public static void UnloadUnusedAssets()
        {
        }
    }
}
