using UnityEngine;

/// <summary>
/// Sits on the level's ball and hands what the ball meets to the level.
/// </summary>
public class BallContact : MonoBehaviour
{
    public BALL_MOVE _Level;

    void OnTriggerEnter(Collider hit)
    {
        _Level.OnBallEnterTrigger(hit);
    }

    void OnCollisionEnter(Collision hit)
    {
        _Level.OnBallCollisionEnter(hit);
    }
}
