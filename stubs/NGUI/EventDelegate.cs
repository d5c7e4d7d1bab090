// Stand-in for NGUI's EventDelegate (NGUI is not available here): a handler set in a prefab, called by name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;

    // One stored argument, as NGUI's inspector parameter: a value ("1000000") converted to the method's
    // parameter type, or an object (a component, or a GameObject whose component of that type is passed).
    public string arg;
    public UnityEngine.Object argObject;

    public EventDelegate()
    {
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    // Calls the method whatever its visibility; NGUI calls it even on a disabled component.
    public bool Execute()
    {
        if (target == null || string.IsNullOrEmpty(methodName))
        {
            return false;
        }
        MethodInfo method = FindMethod();
        if (method == null)
        {
            Debug.LogError("EventDelegate: no method " + target.GetType().Name + "." + methodName);
            return false;
        }
        ParameterInfo[] ps = method.GetParameters();
        object[] args = ps.Length == 0 ? null : new object[] { Argument(ps[0].ParameterType) };
        method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        return true;
    }

    MethodInfo FindMethod()
    {
        bool hasArg = !string.IsNullOrEmpty(arg) || argObject != null;
        MethodInfo found = null;
        foreach (MethodInfo m in EngineLoop.FindMethods(target.GetType(), methodName))
        {
            int count = m.GetParameters().Length;
            if (count > 1)
            {
                continue;
            }
            if ((count == 1) == hasArg)
            {
                return m;
            }
            if (found == null)
            {
                found = m;
            }
        }
        return found;
    }

    object Argument(Type type)
    {
        if (argObject != null)
        {
            if (type.IsInstanceOfType(argObject))
            {
                return argObject;
            }
            GameObject go = argObject is Component c ? c.gameObject : argObject as GameObject;
            if (type == typeof(GameObject))
            {
                return go;
            }
            return go != null && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
        }
        if (string.IsNullOrEmpty(arg))
        {
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, arg);
        }
        return Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
            {
                del.Execute();
            }
        }
    }
}
