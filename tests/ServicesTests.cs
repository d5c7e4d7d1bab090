using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ServicesTests
{
    // Signed in as the intro leaves it: Google signed in, the Firebase state Success, the database started.
    private static emFirebaseDatabase SignedInDatabase()
    {
        TestGame.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "minebreaker-firebase-" + Guid.NewGuid().ToString("N"));
        MonoSingleton<MCGoogle>.Instance.SingIn((success, msg) => { });
        MonoSingleton<GameAuth>.Instance.AuthComplete(GameAuth.eAuth.Firebase, GameAuth.eAuthState.Success);
        emFirebaseDatabase database = emFirebaseDatabase.Create();
        EngineLoop.Tick(1f / 30f);
        return database;
    }

    [Fact]
    public void Firebase_SaveThenLoad_GivesTheSavedDataBackAtOnceOnTheCallersThread()
    {
        try
        {
            emFirebaseDatabase database = SignedInDatabase();
            string json = "{\"_nick\":\"광부\",\"_nation\":1,\"_bestLevel\":7,\"_bestScore\":1234}";
            database.Save("g1", json);

            object loaded = null;
            int thread = -1;
            database.Load("g1", o => { loaded = o; thread = Environment.CurrentManagedThreadId; });

            Assert.Equal(json, loaded);
            Assert.Equal(Environment.CurrentManagedThreadId, thread);
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "firebase.json")));
        }
        finally
        {
            Application.persistentDataPath = null;
        }
    }

    [Fact]
    public void Firebase_LoadOfAUserNeverSaved_CallsBackWithNull()
    {
        try
        {
            emFirebaseDatabase database = SignedInDatabase();
            database.Save("g1", "{\"_nick\":\"a\"}");

            bool called = false;
            object loaded = "not called";
            database.Load("g2", o => { called = true; loaded = o; });

            Assert.True(called);
            Assert.Null(loaded);
        }
        finally
        {
            Application.persistentDataPath = null;
        }
    }
}
