/*
 * Keeps save data in a Firebase Realtime Database. Start sets the editor database URL and takes
 * the root reference. Authorization signs in with a Google credential and reports the result to
 * GameAuth. Save and Load write and read one raw JSON record under users/userID. Both return early
 * until GameAuth marks Firebase as Success, and Save also needs MCGoogle to be authenticated.
 */
using UnityEngine;

using Firebase;
using Firebase.Database;
using Firebase.Unity.Editor;
using System;
using Firebase.Auth;
using Firebase.Extensions;

public class emFirebaseDatabase : MonoSingleton<emFirebaseDatabase> {
    private FirebaseAuth _auth;
    private DatabaseReference _dataBaseRef;
    private string _saveFolders = "users";
    
    void Start() {
        FirebaseEditorExtensions.SetEditorDatabaseUrl(FirebaseApp.DefaultInstance, "https://game-save-db.example/");
        _dataBaseRef = FirebaseDatabase.DefaultInstance.RootReference;
    }

    public void Authorization(string idToken, string accessToken) {
        RenviliaLog.Log( "Firebase Authorization" );

        _auth = FirebaseAuth.DefaultInstance;

        // Builds a Firebase credential from the Google sign-in tokens. ContinueWithOnMainThread
        // keeps the GameAuth call and the message box on Unity's main thread.
        Credential credential = GoogleAuthProvider.GetCredential(idToken, accessToken);
        _auth.SignInWithCredentialAsync(credential).ContinueWithOnMainThread(task => {
            if (task.IsCompleted && !task.IsCanceled && !task.IsFaulted) {
                Authcomplete( GameAuth.eAuthState.Success );
            } else {
                RenviliaLog.Log(task.IsCompleted + " " + task.IsCanceled + " " + task.IsFaulted + " " + task.Exception );
                Authcomplete( GameAuth.eAuthState.Fail );

                // A failed sign-in shows a message box whose OK and Cancel both quit the
                // application.
                MsgBox box = MsgBox.Create(1001035, null);
                box.OnOK = Quit;
                box.OnCancel = Quit;
            }

            return;
        });
    }

    protected	void	Authcomplete( GameAuth.eAuthState state ) {
        MonoSingleton<GameAuth>.Instance.AuthComplete( GameAuth.eAuth.Firebase, state );		
	}

    public void Save(string userID, string json) {
        if( MonoSingleton<MCGoogle>.Instance.Authenticated == false )
            return;

        if( MonoSingleton<GameAuth>.Instance.GetState(GameAuth.eAuth.Firebase) != GameAuth.eAuthState.Success ) {
            RenviliaLog.LogW( "Not yet auth firebase" );
            return;
        }

        // Overwrites the whole record at users/userID. The plain ContinueWith callback may run off
        // the main thread and only logs the outcome.
        _dataBaseRef.Child(_saveFolders).Child(userID).SetRawJsonValueAsync(json).ContinueWith(task => {
            if (task.IsCompleted && !task.IsCanceled && !task.IsFaulted) {
                RenviliaLog.Log("Save Success");
            } else {
                RenviliaLog.LogE("Save Fail");
            }

            return;
        });       
    }

    /// <summary>
    /// callback receives the raw JSON, or null when the read fails; while Firebase is not
    /// authorized it is never called.
    /// </summary>
    public void Load(string userID, Static.functionParam1 callback) {
        if( MonoSingleton<GameAuth>.Instance.GetState(GameAuth.eAuth.Firebase) != GameAuth.eAuthState.Success ) {
            RenviliaLog.LogW( "Not yet auth firebase" );
            return;
        }

        _dataBaseRef.Child(_saveFolders).Child(userID).GetValueAsync().ContinueWithOnMainThread(task => {
            if (task.IsCompleted && !task.IsCanceled && !task.IsFaulted) {
                callback(task.Result.GetRawJsonValue());
            } else {
                RenviliaLog.LogE("Get Load Fail");
                callback(null);
            }

            return;
        });
    }

    protected void Quit() {
        Application.Quit();
    }

    public static emFirebaseDatabase Create() {
        return MonoSingleton<emFirebaseDatabase>.Instance;
    }
}
