// Stand-in for the namespace Firebase.Database.Internal (Firebase is not available here). The game only
// has `using Firebase.Database.Internal;` and uses nothing from it: this placeholder type makes the namespace exist.
namespace Firebase.Database.Internal
{
    public static class FirebaseInternalPlaceholder
    {
    }
}
