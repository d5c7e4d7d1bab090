/*
 * Relays state, sound, effect and command strings to a target object by calling its method of the
 * same name through SendMessage. DontRequireReceiver means a target without that method is skipped
 * without error.
 */
using UnityEngine;


public class AnimationCommand : BaseMonoObject
{
    public GameObject _targetObject = null;

    public void OnState(string variable)
    {
        _targetObject.SendMessage("OnState", variable, SendMessageOptions.DontRequireReceiver);
    }

    public void OnSound(string variable)
    {
        _targetObject.SendMessage("OnSound", variable, SendMessageOptions.DontRequireReceiver);
    }

    public void OnEffect(string variable)
    {
        _targetObject.SendMessage("OnEffect", variable, SendMessageOptions.DontRequireReceiver);
    }

    public void OnCommand(string variable)
    {
        _targetObject.SendMessage("OnCommand", variable, SendMessageOptions.DontRequireReceiver);
    }
}
