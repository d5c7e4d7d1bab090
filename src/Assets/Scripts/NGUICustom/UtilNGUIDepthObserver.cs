/*
 * Each frame, takes one past the highest draw-call render queue of this object's UIPanel, or 0
 * without a panel. When that changes, tells every child UtilNGUIRenderQueue to recompute its
 * queue.
 */
using UnityEngine;

public class UtilNGUIDepthObserver : MonoBehaviour {
	protected 	int		_lastRenderQueue;
		
	void Update () {
		int r = 0;
		UIPanel panel = GetComponent<UIPanel>();
		if( panel != null ) {
			r = panel.startingRenderQueue;
			foreach( UIDrawCall d in panel.drawCalls ) {
				if( d.finalRenderQueue >= r ) {
					r = d.finalRenderQueue + 1;
				}
			}
		}
		
		if(_lastRenderQueue != r) {
			_lastRenderQueue = r;
			UtilNGUIRenderQueue[] renderQueues = GetComponentsInChildren<UtilNGUIRenderQueue>();
			foreach( UtilNGUIRenderQueue queue in renderQueues ) {
				queue.UpdateRenderQueue(0);
			}
		}
	}
}
