/// <summary>
/// 모노비헤이비어 활용 객체 템플릿 
/// 이거로 다른것으로 상속하면..
/// </summary>
using System.Collections.Generic;
using UnityEngine;

public class BaseMonoObject : MonoBehaviour
{
    /// <summary>
    /// A string-keyed bag of arbitrary values. Every key object goes through ToString, so an enum
    /// value and its name string reach the same entry.
    /// </summary>
    protected Dictionary<string, object> dataFields = new Dictionary<string, object>();

    public void SetField(object key, object val)
    {
        var szKey = key.ToString();

        CreateField();
        if (!dataFields.ContainsKey(szKey))
        {
            dataFields.Add(szKey.ToString(), null);
        }
        dataFields[szKey] = val;
    }

    public T GetField<T>(object key)
    {
        CreateField();
        var szKey = key.ToString();
        // The read unboxes with (T), so T must match the stored runtime type: a value stored as
        // int and read as float throws InvalidCastException. A missing key returns default(T), for
        // example 0.
        return dataFields.ContainsKey(szKey) ? (T)dataFields[szKey] : default(T);
    }

    public void RemoveField(object key)
    {
        CreateField();
        dataFields.Remove(key.ToString());
    }

    /// <summary>
    /// Each accessor calls this first, so a null dictionary is replaced by an empty one instead of
    /// throwing.
    /// </summary>
    protected void CreateField()
    {
        if (null == dataFields)
        {
            dataFields = new Dictionary<string, object>();
        }
    }

    public virtual void Init() { }
    public virtual void Reset() { }
    public virtual void Remove() { }
    public virtual void OnEnter() { }
    public virtual void OnUpdate() { }
    public virtual void OnLeave() { }

    public virtual bool IsEnable { get; set; }
}
