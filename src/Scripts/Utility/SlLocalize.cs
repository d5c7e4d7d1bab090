using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/SlLocal")]
[RequireComponent(typeof(UIWidget))]
public class SlLocalize : MonoBehaviour
{
	public int key;

	bool mStarted = false;

	/// <summary>
	/// Write-only. Null or empty values are ignored, so missing text keeps what is shown. On an
	/// input's own label the default text is set instead. On a sprite the value is a sprite name,
	/// and the size is reset to pixel-perfect.
	/// </summary>
	public string value
	{
		set
		{
			if (!string.IsNullOrEmpty(value))
			{
				UIWidget w = GetComponent<UIWidget>();

				UILabel lbl = w as UILabel;
				UISprite sp = w as UISprite;
		
				if (lbl != null)
				{
					// If this is a label used by input, we should update its default value instead
					UIInput input = NGUITools.FindInParents<UIInput>(lbl.gameObject);
	
					if (input != null && input.label == lbl)
					{
						input.defaultText = value;
					}
					else
					{
						lbl.text = value;
					}
				}
				else if(sp != null)
				{
					sp.spriteName = value;
					sp.MakePixelPerfect();
				}
		
				return;
			}
		}
	}

	/// <summary>
	/// Localize the widget on enable, but only if it has been started already.
	/// </summary>
	void OnEnable () 
	{
		if (mStarted) OnLocalize();
	}

	/// <summary>
	/// Localize the widget on start.
	/// </summary>
	void Start ()
	{
		mStarted = true;
		OnLocalize();
	}

	public void OnLocalize()
	{
		// A key of 0 means the widget is not localized.
		if (key != 0)
		{
			value = SlXmlMgr.Instance.GetUIText(key);
		}
	}
}
