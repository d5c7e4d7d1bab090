using System;
using System.Collections.Generic;

// One live instance per runtime type (BaseInstance<T>, Title, PatchLoadScene, sounds, ItemBuyManager ...).
public static class InstanceAvatar
{
    private static Dictionary<Type, object> _instances = new Dictionary<Type, object>();

    public static void Add(object o)
    {
        if (o == null)
            return;
        // Keyed by runtime type, so a second instance replaces the first. A derived instance is
        // stored under its own type, not its base type.
        _instances[o.GetType()] = o;
    }

    public static T Get<T>()
    {
        object o;
        if (_instances.TryGetValue(typeof(T), out o))
            return (T)o;
        // The lookup matches the exact type only. A missing entry gives null or zero.
        return default(T);
    }

    // Removes o only while it is the registered one (a newer instance of the same type stays).
    public static void Remove(object o)
    {
        if (o == null)
            return;
        object cur;
        if (_instances.TryGetValue(o.GetType(), out cur) && ReferenceEquals(cur, o))
            _instances.Remove(o.GetType());
    }

    public static void Remove<T>()
    {
        // Drops whatever instance is registered for T.
        _instances.Remove(typeof(T));
    }
}
