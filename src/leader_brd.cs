/*
 * Enlarges this object by 10% while a touch that began on an object named "LEADERBOARD" is held,
 * and restores the scale saved in Start when the first touch ends. Only this script's transform is
 * scaled, whichever object is hit.
 */
using UnityEngine;

public class leader_brd : MonoBehaviour
{
    bool touched;
    Vector3 prev_scale;

	// Use this for initialization
	void Start ()
    {
        touched = false;
        prev_scale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                // Cleared at every touch start, so a missed raycast leaves the object at normal
                // size.
                touched = false;

                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.transform.name == "LEADERBOARD")
                    {
                        // The scale grows from its current value, for example (2, 2, 1) to (2.2,
                        // 2.2, 1.1).
                        transform.localScale = transform.localScale * 1.1f;
                        touched = true;
                    }
                    else
                    {
                        touched = false;
                    }
                }
            }
            
        }
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended && touched == true)
            {
                touched = false;
                transform.localScale = prev_scale;
                return;
            }
        }
            if (Input.touchCount > 0)
            {
                // Restores the saved scale at any touch end, even if nothing was enlarged.
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    transform.localScale = prev_scale;
                }             
            }
	}
}
