/*
 * Base for the attribute components a FieldObject owns: each one holds a single untyped value,
 * knows its owning FieldObject, and reports which attribute it represents.
 */
using UnityEngine;

public class ObjectComponent : BaseMonoObject
{
	private		FieldObject		_componentParent;
	private		object			_data;
	
	//-------------------------------------------------------------------------------------------------
	public virtual eObjectAttribute	Attribute { get { return eObjectAttribute.none; } }
	
	//-------------------------------------------------------------------------------------------------
	public FieldObject				Parent { get { return _componentParent; } set { _componentParent = value; } }
	
	//-------------------------------------------------------------------------------------------------
	public virtual void Value( object o )
	{
		_data = o;
	}
	
	//-------------------------------------------------------------------------------------------------
	public virtual T Value<T>()
	{
		// This is an unboxing cast, so T must match the stored type exactly; a value stored as
		// float and read as int throws InvalidCastException.
		return (T)_data;
	}
	
	//-------------------------------------------------------------------------------------------------
	public virtual int Action( object o )
	{
		// Components without an action of their own return -1.
		return -1;
	}
}
