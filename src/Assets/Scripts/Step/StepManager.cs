/*
 * Runs a state machine of Step components keyed by GameObject name. Awake indexes _steps, Start
 * enters _startStep, and Update calls OnUpdate on the current step each frame. OnNextStep leaves
 * the current step and enters the next one.
 */
using UnityEngine;
using System.Collections.Generic;

//! 스텝을 관리하는 클래스 
public class StepManager : BaseManager<StepManager>
{
    public enum eStepName { StepTitle, StepPlayEnter, StepMultiPlayEnter, StepLevelStart, StepObjectDown, StepUserInput, StepUseItem, StepProgress, StepLevelFail, StepContinue, StepWaitOtherUserEnd, StepStageEnd }
    protected string _currStepName;
    public Step[] _steps;
    public Step _startStep;

    protected Dictionary<string, Step> _stepLIST = new Dictionary<string, Step>();

    protected override void Awake()
    {
        base.Awake();

        foreach (Step step in _steps)
        {
            // Dictionary.Add throws if two steps share a name.
            _stepLIST.Add(step.name, step);
        }
    }
    void Start()
    {
        if (_startStep != null)
        {
            _currStepName = _startStep.name;
            _startStep.OnEnter();
        }
    }
    void Update()
    {
        if (!string.IsNullOrEmpty(_currStepName))
        {
            Step curr;
            if (_stepLIST.TryGetValue(_currStepName, out curr))
                curr.OnUpdate();
        }
    }

    public void OnNextStep(string stepName)
    {
        // Unknown names are ignored and the current step is kept. Unlike StageManager.SetNextStep,
        // the new step gets no immediate OnUpdate and first updates from Update.
        if (_currStepName == stepName)
            return;

        Step next;
        if (_stepLIST.TryGetValue(stepName, out next))
        {
            Step prev;
            if (!string.IsNullOrEmpty(_currStepName) && _stepLIST.TryGetValue(_currStepName, out prev))
            {
                prev.OnLeave();
            }

            _currStepName = stepName;
            next.OnEnter();
        }
    }

    public Step GetCurrStep()
    {
        Step curr = null;
        if (!string.IsNullOrEmpty(_currStepName))
        {
            _stepLIST.TryGetValue(_currStepName, out curr);
        }

        return curr;
    }
}
