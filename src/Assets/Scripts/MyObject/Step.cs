using UnityEngine;

public class Step : BaseMonoObject
{
	public string _nextStepName;

	public BaseMonoObject[] _enableObjects = new BaseMonoObject[0];

	public BaseMonoObject[] _disableObjects = new BaseMonoObject[0];

	public virtual void Next()
	{
		BaseInstance<StepManager>.Instance.OnNextStep(_nextStepName);
	}

	public override void OnEnter()
	{
		base.gameObject.SetActive(true);
		BaseMonoObject[] enableObjects = _enableObjects;
		foreach (BaseMonoObject baseMonoObject in enableObjects)
		{
			baseMonoObject.IsEnable = true;
		}
		enableObjects = _disableObjects;
		foreach (BaseMonoObject baseMonoObject2 in enableObjects)
		{
			baseMonoObject2.IsEnable = false;
		}
	}

	public override void OnLeave()
	{
		base.gameObject.SetActive(false);
	}
}
