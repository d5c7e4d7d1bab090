/*
 * Receives real-time multiplayer room callbacks from the Google Play Games plugin and turns them
 * into local state plus byte messages for a single OnListener delegate. Room setup progress and
 * connection results update _setupProgress and _isRoomReady, and peer connect and leave events
 * maintain the _participants id list behind PeerConnected. Connection results and peer disconnects
 * are sent as MultiGameMsg objects, serialized with JsonUtility and converted by
 * Help.ConvertToByte; received data is forwarded unchanged. Call Init before each new room so the
 * waiting room is shown again and old peers are dropped.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class emGoogleRtmpListener : GooglePlayGames.BasicApi.Multiplayer.RealTimeMultiplayerListener 
{
	protected Static.functionParam1 _onListener;
	public Static.functionParam1 OnListener
	{
		get { return _onListener; }
		set { _onListener = value; }
	}

	
	/// <summary>
	/// Set on the first progress callback after Init, so ShowWaitingRoomUI is requested only once
	/// per room setup.
	/// </summary>
	protected bool						_isShowingWaitingRoom;
	public bool IsRoomReady
	{
		get { return _isRoomReady; }
	}
	protected bool						_isRoomReady;
	public float SetupProgress
	{
		get { return _setupProgress; }
	}
	protected float						_setupProgress;
	protected List<string>				_participants = new List<string>();

	public bool PeerConnected
	{
		get { return 0 < _participants.Count; }
	}

	public string Msg
	{
		get { return _msg; }
	}
	protected string					_msg;
	
	/// <summary>
	/// Resets all room state; without it a later room would not show the waiting room, because
	/// _isShowingWaitingRoom would still be true.
	/// </summary>
	public void Init()
	{
		_participants.Clear();

		_isRoomReady =false;
		_isShowingWaitingRoom = false;
		_setupProgress = 0.0f;

		_msg = string.Empty;
	}

	// event

	void GooglePlayGames.BasicApi.Multiplayer.RealTimeMultiplayerListener.OnRoomSetupProgress (float percent)
	{
		_setupProgress = percent;
		RenviliaLog.Log("OnRoomSetupProgress : " + percent);

		if (false == _isShowingWaitingRoom)
		{
			_isShowingWaitingRoom = true;
			
			MCGoogle.Instance.ShowWaitingRoomUI();
		}
		
	}
	
	void GooglePlayGames.BasicApi.Multiplayer.RealTimeMultiplayerListener.OnRoomConnected (bool success)
	{
		_isRoomReady = success;
		RenviliaLog.Log("OnRoomConnected : " + success);

		// A failed connection reports "multi exit" and a successful one reports "game prepare";
		// either is sent only when a listener is set.
		if (false == success)
		{
			MultiGameMsg msg = new MultiGameMsg();
			msg._msgName = "multi exit";
			
			if (null != OnListener)
				this.OnListener( Help.ConvertToByte(JsonUtility.ToJson(msg)) );
		}
		else if (null != OnListener)
		{
			MultiGameMsg msg = new MultiGameMsg();
			msg._msgName = "game prepare";

			var str = JsonUtility.ToJson(msg);
			RenviliaLog.Log(str);
			OnListener(Help.ConvertToByte(str));
		}
	}
	
	void GooglePlayGames.BasicApi.Multiplayer.RealTimeMultiplayerListener.OnLeftRoom ()
	{
		_isRoomReady = false;
		RenviliaLog.Log("OnLeftRoom");
	}
	
	void GooglePlayGames.BasicApi.Multiplayer.RealTimeMultiplayerListener.OnParticipantLeft (GooglePlayGames.BasicApi.Multiplayer.Participant participant)
	{
		RenviliaLog.Log("OnParticipantLeft");
		if (_participants.Contains (participant.ParticipantId))
		{
			_participants.Remove (participant.ParticipantId);
			RenviliaLog.Log("OnParticipantLeft : " + participant.ParticipantId);
		}
	}
	
	void GooglePlayGames.BasicApi.Multiplayer.RealTimeMultiplayerListener.OnPeersConnected (string[] participantIds)
	{
		RenviliaLog.Log("OnPeersConnected");
		foreach (string participantId in participantIds)
		{
			// Ids already in the list are skipped, so repeated connect events never add
			// duplicates.
			if (!_participants.Contains(participantId))
			{
				_participants.Add(participantId);
				RenviliaLog.Log("OnPeersConnected : " + participantId);
			}
		}
	}
	
	void GooglePlayGames.BasicApi.Multiplayer.RealTimeMultiplayerListener.OnPeersDisconnected (string[] participantIds)
	{
		RenviliaLog.Log("OnPeersDisconnected");
		foreach (string participantId in participantIds)
		{
			// List.Remove ignores ids that are not present, and the "user exit room" message below
			// is sent once per callback, not once per id.
			_participants.Remove(participantId);
			RenviliaLog.Log("OnPeersDisconnected : " + participantId);
		}

		MultiGameMsg msg = new MultiGameMsg();
		msg._msgName = "user exit room";
		
		this.OnListener(Help.ConvertToByte(JsonUtility.ToJson(msg)) );
	}
	
	void GooglePlayGames.BasicApi.Multiplayer.RealTimeMultiplayerListener.OnRealTimeMessageReceived (bool isReliable, string senderId, byte[] data)
	{
		RenviliaLog.Log("MessageReceived : " + senderId);

		// Peer payloads are passed on without decoding, and isReliable is not used here.
		OnListener(data);
	}

	

}
