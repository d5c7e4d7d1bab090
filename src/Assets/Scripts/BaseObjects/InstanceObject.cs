/*
 * Keeps a static registry of plain-object singletons keyed by type; InstanceDestroy calls the
 * entry's RemoveInstance hook and then drops the entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class InstanceObject
{
	protected static Dictionary<Type, InstanceObject> _instanceList = new Dictionary<Type, InstanceObject>();
	public static void InstanceDestroy(Type type)
	{
		if(_instanceList.ContainsKey(type))
		{
			_instanceList[type].RemoveInstance();
			_instanceList.Remove(type);
		}		
	}
	
	protected virtual void RemoveInstance()
	{
	}
}
