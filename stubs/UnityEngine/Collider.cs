// Stand-in for Unity's UnityEngine.Collider and BoxCollider (the engine is not available here).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    // An oriented box: the transform's world position, rotation and lossy scale applied to center/size.
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }
}
