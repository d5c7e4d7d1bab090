// Stand-in for NGUI's UICamera (NGUI is not available here): turns the host's touches into NGUI's
// OnPress / OnDrag / OnClick messages to the collider under the finger.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public const int TouchPress = 0;
    public const int TouchDrag = 1;
    public const int TouchRelease = 2;

    // Layers whose colliders take touches (NGUI's LayerMask), all by default.
    public int eventReceiverMask = -1;

    public static Vector2 lastTouchPosition;

    static GameObject mPressed;

    // phase TouchPress / TouchDrag / TouchRelease at this screen position; Input's mouse follows the finger.
    public static void Touch(int phase, Vector3 screenPos)
    {
        Input.SetMouse(screenPos, phase != TouchRelease);
        Vector2 delta = new Vector2(screenPos.x - lastTouchPosition.x, screenPos.y - lastTouchPosition.y);
        lastTouchPosition = new Vector2(screenPos.x, screenPos.y);
        if (phase == TouchPress)
        {
            mPressed = Raycast(screenPos);
            Notify(mPressed, "OnPress", true);
        }
        else if (phase == TouchDrag)
        {
            Notify(mPressed, "OnDrag", delta);
        }
        else
        {
            GameObject pressed = mPressed;
            mPressed = null;
            Notify(pressed, "OnPress", false);
            if (pressed != null && Raycast(screenPos) == pressed)
            {
                Notify(pressed, "OnClick", null);
            }
        }
    }

    // The host's `click <name>`: a tap on this object, which a disabled button does not take.
    public static bool Click(GameObject go)
    {
        UIButton button = go != null ? go.GetComponent<UIButton>() : null;
        if (go == null || !go.activeInHierarchy || (button != null && !button.isEnabled))
        {
            return false;
        }
        Notify(go, "OnClick", null);
        return true;
    }

    // The host's `click <name>`: the collider that takes a tap where this object is, when it lies above the object
    // (a higher depth than the object's own, or than its panel's); null when the tap reaches the object.
    public static GameObject Covering(GameObject go)
    {
        GameObject top = Raycast(go.transform.position);
        if (top == null || top.transform.IsChildOf(go.transform))
        {
            return null;
        }
        UIPanel panel = NGUITools.FindInParents<UIPanel>(go);
        return RaycastDepth(top) > Mathf.Max(RaycastDepth(go), panel != null ? panel.depth * 1000 : 0) ? top : null;
    }

    // The topmost collider under the point: as NGUI, the highest widget depth (panel depth first), then the nearest.
    public static GameObject Raycast(Vector3 screenPos)
    {
        UICamera uiCam = FindObjectOfType<UICamera>();
        Camera cam = uiCam != null ? uiCam.GetComponent<Camera>() : null;
        Vector3 p = cam != null ? cam.ScreenToWorldPoint(screenPos) : screenPos;
        int mask = uiCam != null ? uiCam.eventReceiverMask : -1;
        RaycastHit[] hits = Physics.RaycastAll(new Vector3(p.x, p.y, -10000f), Vector3.forward, 20000f, mask);
        GameObject best = null;
        int bestDepth = 0;
        float bestDistance = 0f;
        foreach (RaycastHit hit in hits)
        {
            GameObject go = hit.collider.gameObject;
            int depth = RaycastDepth(go);
            if (best == null || depth > bestDepth || (depth == bestDepth && hit.distance < bestDistance))
            {
                best = go;
                bestDepth = depth;
                bestDistance = hit.distance;
            }
        }
        return best;
    }

    static int RaycastDepth(GameObject go)
    {
        UIWidget w = go.GetComponent<UIWidget>();
        if (w != null)
        {
            return w.raycastDepth;
        }
        int depth = int.MaxValue;
        foreach (UIWidget child in go.GetComponentsInChildren<UIWidget>())
        {
            if (child.enabled)
            {
                depth = Mathf.Min(depth, child.raycastDepth);
            }
        }
        return depth == int.MaxValue ? 0 : depth;
    }

    static void Notify(GameObject go, string message, object arg)
    {
        if (go != null && go.activeInHierarchy)
        {
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
