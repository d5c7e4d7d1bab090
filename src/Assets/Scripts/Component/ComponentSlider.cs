/*
 * Keeps a UI slider showing the parent's HP as a fraction of its maximum HP, refreshing it every
 * frame and on reset.
 */
using UnityEngine;

public class ComponentSlider : ObjectComponent
{
	public		UISlider		_slider;
	
	//-------------------------------------------------------------------------------------------------
	public override eObjectAttribute	Attribute { get { return eObjectAttribute.slider; } }
	
	//-------------------------------------------------------------------------------------------------
	void Update()
	{
		UpdateSlider();
	}
	
	//-------------------------------------------------------------------------------------------------
	public override void Reset()
	{
		UpdateSlider();
	}	
	
	//-------------------------------------------------------------------------------------------------
	protected void UpdateSlider()
	{
		ObjectComponent hp = Parent.GetAttribute( eObjectAttribute.hp );
		if ( null == hp )
			return;
			
		ObjectComponent maxHp = Parent.GetAttribute( eObjectAttribute.maxhp );
		// The slider is written only when the ratio differs; for example, hp 30 of 120 gives 0.25.
		// Without an hp or maxhp component, nothing is updated.
		if ( null != maxHp && _slider.value != hp.Value<float>() / maxHp.Value<float>() )
		{
			_slider.value = hp.Value<float>() / maxHp.Value<float>();
		}
	}
}
