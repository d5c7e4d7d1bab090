/*
 * Tracks open UI in three stacks (message boxes, popups and windows), each with its newest entry
 * at index 0, and handles the Escape key against them. Windows register through the Add methods
 * and are expected to leave their stack when closed or removed, which the close and clear loops
 * depend on. Each Escape press closes one entry: the top message box first, otherwise the top
 * popup, otherwise the top window. With nothing open, Escape starts the exit flow, and any object
 * registered through ReqDisableEsc suppresses Escape entirely.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WindowManager : MonoSingleton<WindowManager> 
{
	public Static.function	callbackPause;
	
	protected List<BaseWindow> _msgBoxLIST = new List<BaseWindow>();
	protected List<BaseWindow> _popupWindowLIST = new List<BaseWindow>();
	protected List<BaseWindow> _windowLIST = new List<BaseWindow>();
	
	/// <summary>
	/// Set of objects currently blocking Escape. The values are unused, and adding the same object
	/// again does not count it twice.
	/// </summary>
	private Dictionary<object, string> _reqDisableEscObjects = new Dictionary<object, string>();
	
	public void ReqDisableEsc(object o)
	{
		string addStr = string.Empty;
		
		if (!_reqDisableEscObjects.ContainsKey(o))
		{
			_reqDisableEscObjects.Add(o, null);
		}
		
		_reqDisableEscObjects[o] = addStr;
	}
	
	public void ReleaseDisableEsc(object o)
	{
		if (_reqDisableEscObjects.ContainsKey(o))
			_reqDisableEscObjects.Remove(o);
	}
	
	public bool enableEsc
	{
		get { return 0 == _reqDisableEscObjects.Count; }
	}
	
	public bool IsOpened
	{
		get { return (0 < _msgBoxLIST.Count || 0 < _popupWindowLIST.Count || 0 < _windowLIST.Count); }
	}
	
	public static WindowManager Create ()
	{
		return MonoSingleton<WindowManager>.Instance;
	}
	
	private void Awake()
	{
		RenviliaLog.Log ("Awake WindowManager");
	}
	
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (enableEsc)
			{
				if (!IsOpened)
				{
					GameExit();
				}
				else 
				{
					// CloseMsgBox returns the top box whenever one exists, so popups and windows
					// are touched only when no box is open. A top popup entry that is not a
					// BasePopup yields null and lets CloseWindow run as well.
					if (null == CloseMsgBox (true) && null == ClosePopupWindow (true))
						CloseWindow (true);
				}
			}
			else
			{
				LogDisableState();
			}
		}
	}
	
	protected void LogDisableState()
	{
		foreach (object key in _reqDisableEscObjects.Keys)
		{
			if (key != null)
			{
			}
		}
	}
	
	protected override void OnDestroy()
	{
		RenviliaLog.Log ("OnDestroy WindowManager");

		// Destroying this manager sets the shared quitting flag before the lists are cleared.
		MonoInstanceObject.ApplicationIsQuitting = true;
		
		_msgBoxLIST.Clear();
		_popupWindowLIST.Clear();
		_windowLIST.Clear();
		
		base.OnDestroy();
	}
	
	protected BaseWindow GetFirstWindow (eWindowType type)
	{
		switch (type)
		{
		case eWindowType.Window:
			return (0 < _windowLIST.Count) ? _windowLIST[0] : null;
		case eWindowType.Popup:
			return (0 < _popupWindowLIST.Count) ? _popupWindowLIST[0] : null;
		case eWindowType.MsgBox:
			return (0 < _msgBoxLIST.Count) ? _msgBoxLIST[0] : null;
		}
		
		return null;
	}
	
	// msg box
	public void AddMsgBox (BaseWindow msgBox)
	{
		// Adding an entry that is already listed moves it to the top instead of duplicating it.
		if (_msgBoxLIST.Contains(msgBox))
			_msgBoxLIST.Remove(msgBox);
		
		_msgBoxLIST.Insert(0, msgBox);
	}
	
	public void RemoveMsgBox (BaseWindow msgBox)
	{
		if (_msgBoxLIST.Contains(msgBox))
			_msgBoxLIST.Remove(msgBox);
	}
	
	public BaseWindow CloseMsgBox (bool close = false)
	{
		BaseWindow window = null;
		
		if (0 < _msgBoxLIST.Count)
		{
			window = _msgBoxLIST[0];
			
			if (null != window)
			{
				int oldCount = _msgBoxLIST.Count;
				
				if (close)
				{
					window.OnClose();
					
					// onClose에서 closeMsgBox가 다시 호출될 경우를 대비
					if (_msgBoxLIST.Count != oldCount)
						_msgBoxLIST.Remove(window);
				}
			}
		}
		
		return window;
	}
	
	// popup
	public void AddPopupWindow (BaseWindow popupWindow)
	{
		if (_popupWindowLIST.Contains(popupWindow))
			_popupWindowLIST.Remove(popupWindow);
		
		_popupWindowLIST.Insert(0, popupWindow);
	}
	
	public void RemovePopupWindow (BaseWindow popupWindow)
	{
		if (_popupWindowLIST.Contains(popupWindow))
			_popupWindowLIST.Remove(popupWindow);
	}
	
	public BasePopup ClosePopupWindow (bool close = false)
	{
		BasePopup window = null;
		
		if (0 < _popupWindowLIST.Count)
		{
			window = _popupWindowLIST[0] as BasePopup;
			int oldCount = _popupWindowLIST.Count;
			
			if (close && null != window)
			{
				window.OnClose();
				
				// onClose에서 closePopup이 다시 호출될 경우를 대비
				if (_popupWindowLIST.Count != oldCount)
					_popupWindowLIST.Remove(window);
			}
		}
		
		return window;
	}

	// window
	public void AddWindow (BaseWindow win)
	{
		if (_windowLIST.Contains(win))
			_windowLIST.Remove(win);

		_windowLIST.Insert(0, win);
	}

	public void RemoveWindow (BaseWindow win)
	{
		if (_windowLIST.Contains(win))
			_windowLIST.Remove(win);
	}

	public BaseWindow CloseWindow (bool close = false)
	{
		BaseWindow window = null;
		
		if (0 < _windowLIST.Count)
		{
			window = _windowLIST[0];
			int oldCount = _windowLIST.Count;
			
			if (close && window != null)
			{
				window.OnClose();
				
				// onClose에서 closeWindow가 다시 호출될 경우를 대비
				if (_windowLIST.Count != oldCount)
					_windowLIST.Remove(window);
			}
		}
		
		return window;
	}
	
	/// <summary>
	/// Removes every null entry from all three stacks.
	/// </summary>
	public void CleanNullWindow()
	{
		while (_msgBoxLIST.Contains(null))
			_msgBoxLIST.Remove(null);
		
		while (_popupWindowLIST.Contains(null))
			_popupWindowLIST.Remove(null);
		
		while (_windowLIST.Contains(null))
			_windowLIST.Remove(null);
	}
	
	public void AllCloseMsgBox (bool close = false)
	{
		while (null != CloseMsgBox (close));
	}
	
	public void AllClosePopupWindow (bool close = false)
	{
		while (null != ClosePopupWindow (close));
	}

	public void AllCloseWindow (bool close = false)
	{
		while (null != CloseWindow (close));
	}
	
	public void AllClose ()
	{
		// Closes in the same priority order as Escape: message boxes, then popups, then windows.
		AllCloseMsgBox(true);
		AllClosePopupWindow(true);
		AllCloseWindow(true);
	}

	public void AllClear()
	{
		// Each loop keeps reading index 0, so it ends only when OnRemove takes the window out of
		// this list.
		while (0 < _msgBoxLIST.Count)
		{
			BaseWindow window = _msgBoxLIST[0];
			window.OnRemove();
		}
		
		while (0 < _popupWindowLIST.Count)
		{
			BaseWindow window = _popupWindowLIST[0];
			window.OnRemove();
		}
		
		while (0 < _windowLIST.Count)
		{
			BaseWindow window = _windowLIST[0];
			window.OnRemove();
		}
	}

	public void GameExit()
	{
		// A registered callbackPause replaces the exit confirmation entirely.
		if (null != callbackPause)
		{
			callbackPause();
		}
		else
		{
			ShowGameExit();
		}
	}

	public void ShowGameExit()
	{
		var msgbox = MsgBox.Create(1001013, BaseInstance<TopUI>.Instance.transform);
		// OK quits the application; Cancel only hides the banner that was shown with the box.
		msgbox.OnOK = ExecuteGameExit;
		msgbox.OnCancel = CloseShowGameExit;

		AdsMgr.Inst.ShowBannerAds();
	}

	public void CloseShowGameExit()
	{
		AdsMgr.Inst.HideBannerAds();
	}

	protected void ExecuteGameExit()
	{
		RenviliaLog.Log( "Application.Quit()" );
		Application.Quit();
	}
}
