/*
 * On a click, sends monsterHit to the target's OnCommand, ignoring targets that have no such
 * method.
 */
using UnityEngine;

public class MonsterTouchHit : MonoBehaviour
{
    public GameObject target;
    public int touchAtk = 3;

    protected void OnClick()
    {
        target.SendMessage("OnCommand", "monsterHit", SendMessageOptions.DontRequireReceiver);
    }
}
