// Stand-in for NGUI's UIWidget, UILabel, UISprite and UITexture (NGUI is not available here). Nothing is drawn:
// a widget keeps what the game sets (text, sprite name, colour), which the host prints.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;

    // No draw calls are built here.
    public UIDrawCall drawCall
    {
        get { return null; }
    }

    public UIPanel panel
    {
        get { return NGUITools.FindInParents<UIPanel>(gameObject); }
    }

    // NGUI's raycastDepth: the panel's depth ranks first, then the widget's.
    public int raycastDepth
    {
        get
        {
            UIPanel p = panel;
            return (p != null ? p.depth * 1000 : 0) + depth;
        }
    }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1f;

    /// <summary>
    /// Empty here, while NGUI's resizes the widget to the sprite's pixel size.
    /// </summary>
    public void MakePixelPerfect()
    {
    }
}

public class UITexture : UIWidget
{
    public Material material;
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}
