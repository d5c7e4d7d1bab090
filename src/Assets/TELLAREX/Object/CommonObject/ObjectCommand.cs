/*
 * Dispatches a string command passed in as an object. "ReleaseMemoryPool" returns this GameObject
 * to the pool under a fixed key, and "ReleaseEffect" calls Remove on a sibling Effect if one
 * exists. Unknown strings do nothing, and a non-string argument throws at the cast.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 공통 명령을 처리합니다.
/// </summary>
public class ObjectCommand : BaseMonoObject
{
    public void OnCommand(object o)
    {
        string command = (string)o;

        switch (command)
        {
            // 메모리풀 헤제
            case "ReleaseMemoryPool":
                {
                    MemoryPoolManager.Instance.Release("warning_dangerous_blick", this.gameObject);
                }
                break;
            // 이펙트 메모리풀로 돌려보내기
            case "ReleaseEffect":
                {
                    Effect effect = GetComponent<Effect>();
                    if( effect != null )
                    {
                        effect.Remove();
                    }                    
                }
                break;
        }

        command = null;
    }
}
