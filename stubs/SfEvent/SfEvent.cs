// Stand-in for the namespace SfEvent (its library is not available here). The game only has
// `using SfEvent;` and uses nothing from it: this placeholder type makes the namespace exist.
namespace SfEvent
{
    public static class SfEventPlaceholder
    {
    }
}
