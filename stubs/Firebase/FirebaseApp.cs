// Stand-in for Firebase's FirebaseApp and the editor extension that sets the database URL (Firebase is not available here).
namespace Firebase
{
    public class FirebaseApp
    {
        private static FirebaseApp _defaultInstance;

        public static FirebaseApp DefaultInstance
        {
            get { return _defaultInstance ?? (_defaultInstance = new FirebaseApp()); }
        }

        // Only kept: the replacement database is a local file whatever the URL.
        internal string DatabaseUrl;
    }
}

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string url)
        {
            app.DatabaseUrl = url;
        }
    }
}
