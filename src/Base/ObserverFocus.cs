using System.Collections.Generic;

// Callers turn focus watching off while the app hands the screen to an ad or the store, and on again after.
// It keeps who has it off; On(true) for a requester that is not off does nothing.
public static class ObserverFocus
{
    private static readonly HashSet<object> _offRequesters = new HashSet<object>();

    public static void On(bool on, object requester)
    {
        if (on)
            _offRequesters.Remove(requester);
        else
            _offRequesters.Add(requester);
    }
}
