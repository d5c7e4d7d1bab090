// Stand-in for NGUI's UIPanel and UIDrawCall (NGUI is not available here): depth orders the touches; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public int depth;
    public int startingRenderQueue = 3000;
    public List<UIDrawCall> drawCalls = new List<UIDrawCall>();

    public void Refresh()
    {
    }

    public void RebuildAllDrawCalls()
    {
    }
}

public class UIDrawCall
{
    public int finalRenderQueue;
}
