// Stand-in for Unity's UnityEngine.Material, Renderer, TrailRenderer and ParticleSystem (the engine is not
// available here): plain data, nothing is drawn.
namespace UnityEngine
{
    public class Material : Object
    {
        public Vector2 mainTextureOffset = Vector2.zero;
        public Vector2 mainTextureScale = Vector2.one;
        public int renderQueue = 3000;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class TrailRenderer : Renderer
    {
        public void Clear()
        {
        }
    }

    // Plays for `duration` seconds of game time after Play; alive (IsAlive) while it plays.
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        float m_StartTime;
        bool m_Playing;

        public bool isPlaying
        {
            get { return m_Playing && Time.time - m_StartTime < duration; }
        }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren))
            {
                p.m_Playing = true;
                p.m_StartTime = Time.time;
            }
        }

        public void Clear(bool withChildren = true)
        {
        }

        public bool IsAlive(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren))
            {
                if (p.isPlaying)
                {
                    return true;
                }
            }
            return false;
        }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
        }
    }
}
