// Stand-in for Firebase Authentication (Firebase is not available here): signing in with any
// credential succeeds and makes that user the current one.
namespace Firebase.Auth
{
    public class FirebaseAuth
    {
        private static FirebaseAuth _defaultInstance;

        public static FirebaseAuth DefaultInstance
        {
            get { return _defaultInstance ?? (_defaultInstance = new FirebaseAuth()); }
        }

        public FirebaseUser CurrentUser { get; private set; }

        public FirebaseTask<FirebaseUser> SignInWithCredentialAsync(Credential credential)
        {
            return new FirebaseTask<FirebaseUser>(() => CurrentUser = new FirebaseUser(credential.IdToken));
        }
    }

    public class FirebaseUser
    {
        public string UserId { get; private set; }

        internal FirebaseUser(string userId)
        {
            UserId = userId;
        }
    }

    public class Credential
    {
        internal string IdToken;
    }

    public static class GoogleAuthProvider
    {
        public static Credential GetCredential(string idToken, string accessToken)
        {
            return new Credential { IdToken = idToken };
        }
    }
}
