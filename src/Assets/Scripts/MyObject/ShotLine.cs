/*
 * Draws the predicted ball path as a chain of line segments while the player aims. It has one
 * segment plus one more per telescope item held. Each frame it refreshes the ball direction and
 * either updates every segment, when the drag is long enough, or hides them.
 */
using UnityEngine;

public class ShotLine : BaseMonoObject
{
	protected Vector3 _shotDir = Vector3.zero;

	/// <summary>
	/// Index 0 should be the first segment; each later one continues from the one before it. The
	/// array must hold at least one more entry than the telescope count.
	/// </summary>
	public ShotLineObject[] _goLines = new ShotLineObject[0];

	private void Update()
	{
		BaseInstance<BallManager>.Instance.SetDir();
		// With 2 telescope items, three segments are drawn or hidden.
		int lineCount = MonoSingleton<ItemManager>.Instance.ItemCount(eItem.telescope) + 1;
		if (BaseInstance<ShotDrag>.Instance.IsDrag())
		{
			_shotDir = BaseInstance<BallManager>.Instance._shotStartObject.transform.up;
			for (int i = 0; i < lineCount; i++)
			{
				_goLines[i].OnUpdate();
			}
			return;
		}
		for (int j = 0; j < lineCount; j++)
		{
			_goLines[j].Show(false);
		}
	}

	public override void OnEnter()
	{
		int lineCount = MonoSingleton<ItemManager>.Instance.ItemCount(eItem.telescope) + 1;
		for (int i = 0; i < lineCount; i++)
		{
			_goLines[i].OnEnter();
		}
	}

	public void OnOff(bool show)
	{
		if (base.gameObject.activeSelf != show)
		{
			base.gameObject.SetActive(show);
		}
		ShowLine(show);
	}

	protected void ShowLine(bool show)
	{
		if (show)
		{
			// Showing runs one Update straight away so the lines match the aim on the same frame.
			Update();
			return;
		}
		int lineCount = MonoSingleton<ItemManager>.Instance.ItemCount(eItem.telescope) + 1;
		for (int i = 0; i < lineCount; i++)
		{
			_goLines[i].Show(show);
		}
	}
}
