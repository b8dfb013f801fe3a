/*
 * Moves a basket in up to two ways each frame. When rot is set, _RotationObj rocks about z between
 * roughly ±10 degrees. When swing_b_h is set, the object itself slides along x at one unit per
 * second between -3.3 and 3.3, starting in a random direction.
 */
using UnityEngine;

public class baskets_move : MonoBehaviour
{

    public bool swing_b_h = false;
    public bool rot = false;
    public float rot_speed = 10;

    bool go_l;
    bool rot_left;
    float angle;

    public GameObject _RotationObj;

    void Start()
    {
        rot_left = true;
        if (Random.Range(0, 2) == 0)
        {
            go_l = true;
        }
        else { go_l = false; }
    }

    void Update()
    {
        if (rot == true)
        {
            // eulerAngles.z runs from 0 to 360, so values above 180 become negative; for example,
            // 350 becomes -10.
            angle = _RotationObj.transform.eulerAngles.z;
            if (angle > 180)
            {
                angle -= 360;
            }

            if (rot_left == true)
            {
                _RotationObj.transform.Rotate(new Vector3(0, 0, Time.deltaTime * rot_speed));
            }
            else
            {
                _RotationObj.transform.Rotate(new Vector3(0, 0, -Time.deltaTime * rot_speed));
            }

            // The angle is read before this frame's turn, so the direction flips only after
            // passing ±10 and slightly overshoots it.
            if (angle > 10)
            {
                rot_left = false;
            }

            if (angle < -10)
            {
                rot_left = true;
            }

        }

        if (swing_b_h == true)
        {
            if (this.transform.position.x < -3.3f)
            {
                go_l = false;
            }

            if (this.transform.position.x > 3.3f)
            {
                go_l = true;
            }

            if (go_l == true)
            {
                // Translate moves in the object's local space by default.
                this.transform.Translate(new Vector3(-Time.deltaTime, 0, 0));
            }
            else
            {
                this.transform.Translate(new Vector3(Time.deltaTime, 0, 0));
            }
        }
    }

    public void ResetRotation()
    {
        // Unlike FreezeRotation, this leaves rot set, so the rocking starts again from level on
        // the next frame.
        _RotationObj.transform.rotation = Quaternion.identity;
    }

    public void FreezeRotation()
    {
        rot = false;
        _RotationObj.transform.rotation = Quaternion.identity;
    }

}
