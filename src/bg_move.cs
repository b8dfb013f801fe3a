/*
 * When the camera drops below this object, this moves the border object one step below it and
 * clears the border's flag. The border can then do the same in turn. For example, this at y 0 with
 * a border 10 high puts the border at y -10, or at -forceMove when that is nonzero.
 */
using UnityEngine;

public class bg_move : MonoBehaviour
{
    public Transform border;
    public bool adjusted = false;
    public float forceMove = 0f;

    void Update()
    {
        if (Camera.main.transform.position.y < this.transform.position.y && adjusted == false)
        {
            adjusted = true;
            border.GetComponent<bg_move>().adjusted = false;

            if (forceMove == 0)
            {
                border.transform.position = new Vector3(this.transform.position.x, this.transform.position.y - border.GetComponent<Renderer>().bounds.size.y, border.transform.position.z);
            }
            else
            {
                border.transform.position = new Vector3(this.transform.position.x, this.transform.position.y - forceMove, border.transform.position.z);
            }

        }
    }
}
