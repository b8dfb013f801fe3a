using UnityEngine;

/// <summary>
/// Fades three text renderers from transparent to opaque and back at speed alpha per second, then
/// destroys this object. For example, a speed of 0.5 gives two seconds in and two seconds out.
/// </summary>
public class tut_fade : MonoBehaviour
{
    float a;
    public bool faded = false;
    public float speed;
    public GameObject text1, text2, text3;

    // Use this for initialization
    void Start()
    {
        a = 0;
        text1.gameObject.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0);
        text2.gameObject.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0);
        text3.gameObject.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // Alpha is applied before it is raised, so the last value shown on the way up is just
        // below 1.
        if (a < 1 && faded == false)
        {
            text1.gameObject.GetComponent<Renderer>().material.color = new Color(1, 1, 1, a);
            text2.gameObject.GetComponent<Renderer>().material.color = new Color(1, 1, 1, a);
            text3.gameObject.GetComponent<Renderer>().material.color = new Color(1, 1, 1, a);
            a += Time.deltaTime * speed;
        }

        else
        {
            // On this frame the fade-out block below already runs too.
            faded = true;
        }

        if (faded == true && a > 0)
        {
            text1.gameObject.GetComponent<Renderer>().material.color = new Color(1, 1, 1, a);
            text2.gameObject.GetComponent<Renderer>().material.color = new Color(1, 1, 1, a);
            text3.gameObject.GetComponent<Renderer>().material.color = new Color(1, 1, 1, a);
            a -= Time.deltaTime * speed;
        }

        // Once alpha drops to zero or below after fading in, the object destroys itself.
        if (faded == true && a <= 0)
        {
            Destroy(this.gameObject);
        }
    }
}
