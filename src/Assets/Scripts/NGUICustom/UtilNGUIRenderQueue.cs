/*
 * Sets the material render queue of renderers under _goQueueTargets, or under this object when
 * that array is empty. The queue is found from NGUI draw calls, plus the _renderQueue offset.
 */
using System;
using UnityEngine;

public class UtilNGUIRenderQueue : MonoBehaviour {
	protected 	int		_currRenderQueue;

	public		int				_renderQueue;
	public		GameObject[]	_goQueueTargets = new GameObject[0];
    public      UIWidget[]      _standardWidgets = new UIWidget[0];
			
	void OnEnable () {
		SetRenderQueue(0);
	}
	
	/// <summary>
	/// _currRenderQueue stays 0 until a queue is found, so the lookup is retried each frame until
	/// it succeeds.
	/// </summary>
	void Update() {
		if(_currRenderQueue == 0)
			SetRenderQueue(0);
	}

    void OnDestroy() {
        _standardWidgets = null;
    }

    public void UpdateRenderQueue(int renderQueue) {
		SetRenderQueue(renderQueue);
	}
	
	protected void SetRenderQueue(int findedRenderQueue = 0) {
		// A 0 argument means look the queue up; a found 0 or an unchanged queue leaves the
		// materials alone.
		if(findedRenderQueue == 0) {
			findedRenderQueue = GetRenderQueue();
		}
		
		if(findedRenderQueue == 0 || _currRenderQueue == findedRenderQueue)
			return;
		
		_currRenderQueue = findedRenderQueue;
		AdjustTargets(_currRenderQueue, ( (_goQueueTargets.Length != 0 ) ? _goQueueTargets : new GameObject[] { gameObject } ));
	}
	
	protected void AdjustTargets(int q, GameObject[] targets) {
		
		foreach(GameObject obj in targets) {
			Renderer[] rs = obj.GetComponentsInChildren<Renderer>();
			foreach(Renderer r in rs) {
				// Each application gives every renderer a new material copy, so those renderers no
				// longer share the original material.
				r.sharedMaterial = UnityEngine.Object.Instantiate( r.sharedMaterial );
				r.sharedMaterial.renderQueue = q + _renderQueue;
			}
		}		
	}

	/// <summary>
	/// Uses the highest draw-call queue among _standardWidgets, or else one past the parent panel's
	/// highest. For example, a panel starting at 3000 with draw calls at 3000 and 3001 gives 3002,
	/// and an offset of 2 then sets 3004.
	/// </summary>
	protected int GetRenderQueue() {
		int r = 0;

        if (_standardWidgets != null && _standardWidgets.Length > 0) {
            foreach (UIWidget uiWidget in _standardWidgets) {
                if (uiWidget.drawCall != null && r < uiWidget.drawCall.finalRenderQueue) {
                    r = uiWidget.drawCall.finalRenderQueue;
                }
            }
        } else {
            UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
            if (panel != null) {
                r = panel.startingRenderQueue;
                foreach (UIDrawCall d in panel.drawCalls) {
                    if (d.finalRenderQueue >= r) {
                        r = d.finalRenderQueue + 1;
                    }
                }
            }
        }
		return r;
	}
}
