/// <summary>
/// 코루틴 실행용 모노비헤이비어 객체
/// </summary>
using UnityEngine;

public class CoroutineObject : MonoBehaviour
{
    /// <summary>
    /// The coroutine runs on this component, so Unity stops it when this GameObject is deactivated
    /// or destroyed.
    /// </summary>
    public void SetCoroutine(Static.funcCoroutine func, string path)
    {
        StartCoroutine(func(path));
    }
    public void SetCoroutine(Static.funcCoroutineParams func, params object[] objects)
    {
        StartCoroutine(func(objects));
    }
}
