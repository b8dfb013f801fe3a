/*
 * While the camera is left of this object, the border's y is set to this object's y each frame.
 */
using UnityEngine;

public class bordermove : MonoBehaviour
{

    public Transform border;

    void Start()
    {
    }

    void Update()
    {
        if (Camera.main.transform.position.x < this.transform.position.x)
        {
            border.transform.position = new Vector3(border.transform.position.x, this.transform.position.y, border.transform.position.z);
        }
    }
}
