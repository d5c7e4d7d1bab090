/*
 * Calls OnUpdate on each assigned Ball once per physics step.
 */
using UnityEngine;

public class IntroBallAnimation : MonoBehaviour
{
    public Ball[] _balls = new Ball[0];

    void FixedUpdate()
    {
        foreach (Ball ball in _balls)
            ball.OnUpdate();
    }
}
