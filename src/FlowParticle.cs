using UnityEngine;

/// <summary>
/// The shield around the ball while the immune power-up runs; BALL_MOVE hides it when the power-up
/// ends.
/// </summary>
public class FlowParticle : MonoBehaviour
{
    public void Reset()
    {
        gameObject.SetActive(true);
    }
}
