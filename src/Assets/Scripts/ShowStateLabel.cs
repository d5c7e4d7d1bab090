/*
 * Shows pooled floating text. Each static helper takes a GameObject from a named MemoryPoolManager
 * pool. If the pool returns none, the helper reads the prefab path from the AssetPath XML under
 * that pool name, loads the prefab and parents it through ShowStateLabelParent. The instance
 * method Show turns on the visuals of the matching State, hides all the others, and falls back to
 * the shared _uiLabel when the matched state has no label. Complete moves the object off-screen
 * and releases it to the pool stored in _showStateName.
 */
using UnityEngine;

public class ShowStateLabel : MonoBehaviour {
	/// <summary>
	/// One visual variant selected by _stateName; any of its sprite, label or animation may be null
	/// and is then skipped.
	/// </summary>
	[System.Serializable]
	public class State
	{
		public string _stateName;
		public string _spriteName;
		public UISprite _activeSprite;
		public UILabel _activeLabel;
		public Animation _activeAni;
	}
	/// <summary>
	/// Set only when a helper loads a new instance; reused objects keep the name from that first
	/// load.
	/// </summary>
	protected string _showStateName;

	public UILabel _uiLabel;
	public State[] _states = new State[0];
	public Animation _ani;

	public string ShowStateName
	{
		get
		{
			return _showStateName;
		}
		
		set
		{
			_showStateName = value;
		}
	}

	public void Show(string stateName, object label)
	{
		State state = null;
		// If several states share the name, the last match is used and earlier matches are left
		// untouched, neither hidden nor shown.
		foreach(State i in _states)
		{
			if(i._stateName == stateName)
			{
				state = i;
			}
			else
			{
				if(i._activeSprite != null)
				{
					i._activeSprite.enabled = false;
				}
				
				if(i._activeLabel != null)
				{
					i._activeLabel.enabled = false;
				}
				
				if(i._activeAni != null)
				{
					i._activeAni.Stop();
					i._activeAni.gameObject.SetActive(false);
				}
			}
		}

		bool showUILabel = false;
		if(state != null)
		{
			if(state._activeSprite != null)
			{
				// An empty sprite name hides the sprite rather than showing a blank one.
				if(!string.IsNullOrEmpty(state._spriteName))
				{
					state._activeSprite.enabled = true;
					state._activeSprite.spriteName = state._spriteName;
				}
				else state._activeSprite.enabled = false;
			}
			if(state._activeLabel != null)
			{
				showUILabel = true;
				state._activeLabel.enabled = true;
				// label must be non-null whenever a label is written.
				state._activeLabel.text = label.ToString();
			}
			if(state._activeAni != null)
			{
				state._activeAni.gameObject.SetActive(true);
				state._activeAni.Play();
			}
		}
		
		if(_uiLabel != null)
		{
			// The shared label shows only when the chosen state has no label of its own, including
			// when no state matched.
			_uiLabel.enabled = !showUILabel;
			if(_uiLabel.enabled)
			{
				_uiLabel.text = label.ToString();
			}
		}
		// _ani is played on every call, so it must be assigned.
		_ani.Play();
	}

	public void HidePosition()
	{
		_ani.Stop();
		Vector3 position = transform.position;
		// Parks the object far above the view instead of deactivating it.
		position.y = 100000.0f;
		transform.position = position;
	}

	public void Complete()
	{
		HidePosition();
		// Release needs _showStateName to match the pool the object came from.
		MonoSingleton<MemoryPoolManager>.Instance.Release(_showStateName, gameObject);
	}

	public static void ShowLabel(Vector3 start, string stateName, object label, bool low = false)
	{
		// Requests flagged low are dropped without showing anything.
		if(low)
		{
			return;
		}
		
		// The pool name doubles as the key into the AssetPath table.
		string poolName = "Show state label dmg";
		GameObject go = MonoSingleton<MemoryPoolManager>.Instance.Get<GameObject>(poolName);
		if(go == null)
		{
			string path = Singleton<XmlManager>.Instance.GetXml("AssetPath", string.Empty).GetString(poolName, Static._data);
			go = Singleton<ResourceLoader>.Instance.GetAsset<GameObject>(path, true);
			// The three helpers differ only in pool name and in which ShowStateLabelParent setter
			// parents a new instance.
			BaseInstance<ShowStateLabelParent>.Instance.SetShowLabelParent(go.transform);
			ShowStateLabel stateLabel = go.GetComponent<ShowStateLabel>();
			stateLabel._showStateName = poolName;
			stateLabel.transform.position = start;
			stateLabel.Show(stateName, label);
		}
		else
		{
			ShowStateLabel stateLabel = go.GetComponent<ShowStateLabel>();
			stateLabel.transform.position = start;
			stateLabel.Show(stateName, label);
		}
	}

	public static void Show(Vector3 start, string stateName, object label)
	{
		// Same flow as ShowLabel, with its own pool and parent, and without the low flag.
		string poolName = "Show state label";
		GameObject go = MonoSingleton<MemoryPoolManager>.Instance.Get<GameObject>(poolName);
		if(go == null)
		{
			string path = Singleton<XmlManager>.Instance.GetXml("AssetPath", string.Empty).GetString(poolName, Static._data);
			go = Singleton<ResourceLoader>.Instance.GetAsset<GameObject>(path, true);
			BaseInstance<ShowStateLabelParent>.Instance.SetShowParent(go.transform);
			ShowStateLabel stateLabel = go.GetComponent<ShowStateLabel>();
			stateLabel._showStateName = poolName;
			stateLabel.transform.position = start;
			stateLabel.Show(stateName, label);
		}
		else
		{
			ShowStateLabel stateLabel = go.GetComponent<ShowStateLabel>();
			stateLabel.transform.position = start;
			stateLabel.Show(stateName, label);
		}
	}

	public static void ShowChainKill(Vector3 start, string stateName, object label)
	{
		// Same flow again, with the chain-kill pool and parent.
		string poolName = "Show chain kill";
		GameObject go = MonoSingleton<MemoryPoolManager>.Instance.Get<GameObject>(poolName);
		if(go == null)
		{
			string path = Singleton<XmlManager>.Instance.GetXml("AssetPath", string.Empty).GetString(poolName, Static._data);
			go = Singleton<ResourceLoader>.Instance.GetAsset<GameObject>(path, true);
			BaseInstance<ShowStateLabelParent>.Instance.SetChainKillParent(go.transform);
			ShowStateLabel stateLabel = go.GetComponent<ShowStateLabel>();
			stateLabel._showStateName = poolName;
			stateLabel.transform.position = start;
			stateLabel.Show(stateName, label);
		}
		else
		{
			ShowStateLabel stateLabel = go.GetComponent<ShowStateLabel>();
			stateLabel.transform.position = start;
			stateLabel.Show(stateName, label);
		}
	}
}
