// Stand-in for Unity's UnityEngine.Camera (the engine is not available here).
// Mapping kept simple on purpose: the host's screen coordinates ARE world coordinates (world units =
// design pixels, DESIGN.md), so screen (x, y) maps to world (x, y) unchanged and z is the argument's z,
// whatever the camera's position or size.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }
}
