/*
 * A per-type instance lookup in which Awake registers the object with InstanceAvatar and OnDestroy
 * removes it, so subclasses that override either must call base.
 */
using UnityEngine;
using System.Collections.Generic;


public class BaseInstance<T> : BaseMonoObject
{
    #region PUBLIC-Property
    public static T Instance
    {
        get { return InstanceAvatar.Get<T>(); }
    }
    #endregion

    #region PROTECTED-Function
    protected virtual void Awake() { InstanceAvatar.Add(this); }
    protected virtual void OnDestroy() { InstanceAvatar.Remove(this); }
    #endregion
}
