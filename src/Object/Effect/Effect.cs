/*
 * Plays a pooled visual effect and hands it back to EffectManager once every listed particle
 * system has finished. Start runs Init, which runs Reset. Reset activates the object, raises its
 * materials' render queue above the enclosing UIPanel's draw calls so the effect draws after that
 * UI, and restarts the particles and animation. Update polls particle liveness and calls Remove,
 * which clears the particles, stops the animation and releases this object to the pool.
 */
using UnityEngine;

public class Effect : BaseMonoObject
{
	// 버그픽스용 파티클 시스테 시작후 플레이로 돌림
    public UnityEngine.ParticleSystem[] _particleSystems;

    public Animation _animation;

    // 랜드ㅓ큐를 부여해서 카메라 컬링 제외됨
    public int _addRenderQueue;

    public string _startAniName = string.Empty;

    void Start()
    {
        Init();
    }

    void Update()
    {
        // With no particle systems assigned, Update never removes the effect, so it stays active
        // until something else calls Remove, for example the ReleaseEffect command.
        if (null != _particleSystems)
        {
            if (0 < _particleSystems.Length)
            {
                int count = 0;
                for (int i = 0; i< _particleSystems.Length; ++i)
                {
                    var p = _particleSystems[i];

                    if (!p.IsAlive(true))
                    {
                        ++count;
                    }
                }
                if(count == _particleSystems.Length)
                {
                    Remove();
                }
            }
        }
    }

    public override void Init()
    {
        Reset();
    }
    public override void Reset()
    {
        gameObject.SetActive(true);
        // NGUI 컬링 레이어 입히기
        var panel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (panel != null)
        {
            // Takes one past the highest draw-call queue at or above the panel's start. With a
            // start of 3000 and draw calls at 3000 and 3002, the result is 3003 plus
            // _addRenderQueue.
            int renderqueue = panel.startingRenderQueue;
            var list = panel.drawCalls;
            foreach (var o in list)
            {
                if (o.finalRenderQueue >= renderqueue)
                    renderqueue = o.finalRenderQueue + 1;
            }

            // 이런거 또써도 됨
            renderqueue += _addRenderQueue;

            var renders = GetComponentsInChildren<Renderer>();
            foreach (var render in renders)
            {
                if (null != render.sharedMaterial)
                {
                    // A fresh material copy is made per renderer on each Reset, so the queue
                    // change does not reach other objects that share the original material.
                    render.sharedMaterial = Instantiate(render.sharedMaterial);
                    render.sharedMaterial.renderQueue = renderqueue;
                }
            }
        }

        if( null != _particleSystems )
        {
            foreach(var p in _particleSystems)
            {
                p.Play(true);
            }
        }

        if( null != _animation )
        {
            if( !string.IsNullOrEmpty(_startAniName))
            {
                _animation.Play(_startAniName);
            }
            else
            {
                _animation.Play();
            }
        }
    }

    public override void Remove()
    {
        if (_particleSystems != null)
        {
            foreach (var p in _particleSystems)
            {
                p.Clear();
            }
        }

        if( null != _animation )
        {
            _animation.Stop();
        }

        // 메모리풀로 되돌아가자		
        BaseInstance<EffectManager>.Instance.Release(this);
    }
}
