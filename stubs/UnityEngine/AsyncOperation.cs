// Stand-in for the Unity engine's AsyncOperation: a scene load whose progress reaches 1 when done.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex;

        public float progress { get; internal set; }

        public bool isDone
        {
            get { return progress >= 1f; }
        }
    }
}
