/*
 * Rotates by _Torque Euler degrees every frame, so speed depends on frame rate.
 */
using UnityEngine;

public class menu_ball_rotate : MonoBehaviour
{

    public Vector3 _Torque;

    void Update()
    {
        transform.Rotate(_Torque);
    }
}
