// Stand-in for Unity's UnityEngine.AudioSource and AudioClip (the engine is not available here).
// No sound is made: a source only keeps which clip it plays and the clips it played once (PlayOneShot).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        public bool isPlaying { get; private set; }

        // The clip last given to PlayOneShot.
        public AudioClip lastOneShot { get; private set; }

        // Every clip given to PlayOneShot, oldest first, until the host's `show` takes them.
        public readonly List<AudioClip> oneShots = new List<AudioClip>();

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        /// <summary>
        /// A null clip is recorded here, where Unity only logs an error.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            lastOneShot = clip;
            oneShots.Add(clip);
        }
    }
}
