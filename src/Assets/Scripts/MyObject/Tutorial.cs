/*
 * Pages through tutorial panels. Each next call hides the current panel and shows the following
 * one; stepping past the last panel closes the popup, stores a seen flag and destroys it.
 */
using UnityEngine;

public class Tutorial : BasePopup
{
	protected int _index;

	public GameObject[] _goTutorials = new GameObject[0];

	public override void OnClose()
	{
		PlayerPrefs.SetString("tutorial", "true");
		base.OnClose();
		Object.Destroy(base.gameObject);
	}

	public void OnNext()
	{
		// With 3 panels at index 2: panel 2 hides, the index becomes 3, and hasNext then closes
		// the popup.
		if (hasNext())
		{
			_goTutorials[_index].SetActive(false);
			_index++;
			if (hasNext())
			{
				_goTutorials[_index].SetActive(true);
			}
		}
	}

	/// <summary>
	/// Has a side effect: it closes the popup when the index has run past the end.
	/// </summary>
	protected bool hasNext()
	{
		if (_goTutorials.Length <= _index)
		{
			OnClose();
			return false;
		}
		return true;
	}
}
