// Stand-in for the namespace of the LitJson library (not available here). The game only has
// `using LitJson;` and uses nothing from it: this placeholder type makes the namespace exist.
namespace LitJson
{
    public static class LitJsonPlaceholder
    {
    }
}
