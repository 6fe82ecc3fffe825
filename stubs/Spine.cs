// Stand-in for Spine's Unity runtime: only the member that src/ calls.
namespace Spine.Unity
{
    public class SkeletonGraphic : UnityEngine.Behaviour
    {
        public float timeScale = 1;
    }
}
