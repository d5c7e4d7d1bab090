/*
 * Tracks an authentication state for each eAuth kind below Max and reports whether all of them
 * have succeeded. Awake seeds every kind with Before. AuthComplete overwrites one entry, and
 * IsAllAuthed compares the number of Success entries with the entry count.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameAuth : MonoSingleton<GameAuth>
{
    public enum eAuth
    {
        AuthCoporation, // 기업인증
        Firebase,
        Max
    }

    public enum eAuthState
    {
        Before,
        Success,
        Fail
    }

    protected Dictionary<eAuth, eAuthState> _isAuthed = new Dictionary<eAuth, eAuthState>();

    void Awake()
    {
        for (int i = (int)eAuth.AuthCoporation; i < (int)eAuth.Max; ++i)
        {
            _isAuthed.Add((eAuth)i, eAuthState.Before);
        }
    }

    public void AuthComplete(eAuth auth, eAuthState state)
    {
        _isAuthed[auth] = state;
    }

    public bool IsAllAuthed()
    {
        int count = 0;
        foreach (var val in _isAuthed.Values)
        {
            if (val == eAuthState.Success)
            {
                count++;
            }
        }
        // Both kinds must be Success; any Before or Fail entry makes this false.
        return _isAuthed.Count == count;
    }

    public eAuthState GetState(eAuth auth)
    {
        return _isAuthed[auth];
    }
}
