/*
 * Shows the target's current Hp as a fraction of the Hp it had at Init.
 */
using UnityEngine;

public class ExplodeObjectHpSlider : BaseMonoObject
{
    public BaseMonoObject _target;
    public UISlider _uiSlider;

    protected float _max;

    public override void Init()
    {
        _max = _target.GetField<int>("Hp");
    }

    protected void Update()
    {
        // The division is float since _max is float: 30 of 60 gives 0.5.
        _uiSlider.value = _target.GetField<int>("Hp") / _max;
    }
}
