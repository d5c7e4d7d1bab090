// Stand-in for the System.Threading.Tasks results of the Firebase SDK (Firebase is not available here).
// The game continues them with ContinueWith and touches game objects inside the continuation, which
// the engine stand-in only allows on its own thread; so these tasks are done when returned and
// ContinueWith runs the continuation at once on the calling thread.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public class FirebaseTask : Task
    {
        public FirebaseTask(Action work) : base(work)
        {
            RunSynchronously();
        }

        public Task ContinueWith(Action<FirebaseTask> continuation)
        {
            return FirebaseTaskRun.Continue(() => continuation(this));
        }
    }

    public class FirebaseTask<T> : Task<T>
    {
        public FirebaseTask(Func<T> work) : base(work)
        {
            RunSynchronously();
        }

        public Task ContinueWith(Action<FirebaseTask<T>> continuation)
        {
            return FirebaseTaskRun.Continue(() => continuation(this));
        }
    }

    internal static class FirebaseTaskRun
    {
        // As with a real continuation, an exception ends up in the returned task (and in the log).
        public static Task Continue(Action continuation)
        {
            try
            {
                continuation();
                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                return Task.FromException(e);
            }
        }
    }
}

namespace Firebase.Extensions
{
    // Stand-in for Firebase's TaskExtension: the continuation runs on the engine's thread, which for these tasks,
    // done when returned, is at once.
    public static class TaskExtension
    {
        public static Task ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation)
        {
            return FirebaseTaskRun.Continue(() => continuation(task));
        }
    }
}
