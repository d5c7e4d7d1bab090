/*
 * Keeps a character's states by name and switches between them, calling OnLeave on the old state
 * and OnEnter on the new one. Init must run first: it builds the name table from _states and gives
 * each state this manager and the target Character. OnUpdate forwards each tick to the current
 * state only.
 */
using UnityEngine;
using System.Collections.Generic;

public class FSMManager : BaseMonoObject
{
    public Character _target;
    public KState[] _states = new KState[] { };
    public KState _currState;
    public KState _startState;
    protected Dictionary<string, KState> _stateLIST = new Dictionary<string, KState>();

    public override void Init()
    {
        // Clearing first makes Init repeatable, though a repeated _stateName in _states still
        // throws from Dictionary.Add.
        _stateLIST.Clear();

        foreach (var state in _states)
        {
            _stateLIST.Add(state._stateName, state);
            state.fsmMgr = this;
            state.Target = _target;
        }
    }

    public KState GetState(string stateName)
    {
        return _stateLIST.ContainsKey(stateName) ? _stateLIST[stateName] : null;
    }

    public override void OnUpdate()
    {
        if(_currState != null)
        {
            _currState.OnUpdate();
        }
    }

    /// <summary>
    /// State 전환.
    /// 현재 State의 OnLeave()가 호출되고,
    /// 새로운 Sate의 OnEnter()가 호출된다.
    /// </summary>
    /// <param name="stateName">Goto state.</param>
    public void SetState(string stateName)
    {
        var state = GetState(stateName);
        // An unknown name is ignored and the current state stays; asking for the current state
        // leaves and re-enters it.
        if (null == state)
        {
            return;
        }

        if (null != _currState)
        {
            _currState.OnLeave();
        }

        _currState = state;
        _currState.OnEnter();
    }
}
