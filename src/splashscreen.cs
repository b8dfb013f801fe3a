using UnityEngine;

using UnityEngine.UI;

/// <summary>
/// Slides four UI lines at 500 units per second until each passes its threshold. Once rightline2
/// reaches x 0 or more, the cube is shown once, and scene index 1 loads once after 2.5 more
/// seconds.
/// </summary>
public class splashscreen : MonoBehaviour
{

    public Image leftLine1;
    public Image leftLine2;
    public Image rightline1;
    public Image rightline2;
    public GameObject cube;

    float time = 0;
    bool dropCube = false;
    bool cubeDropped = false;

    bool loadScene = true;

    // Update is called once per frame
    void Update()
    {
        if (dropCube)
        {
            time += Time.deltaTime;
            // loadScene ensures LoadScene is called only once, although time keeps growing on
            // later frames.
            if (time > 2.5f && loadScene == true)
            {
                loadScene = false;
                UnityEngine.SceneManagement.SceneManager.LoadScene(1);
            }
            if (!cubeDropped)
            {
                cube.SetActive(true);
                cubeDropped = true;
            }
        }
        if (leftLine1.rectTransform.anchoredPosition.x < -190f)
        {
            leftLine1.rectTransform.anchoredPosition += new Vector2(500 * Time.deltaTime, 0);
        }
        if (leftLine2.rectTransform.anchoredPosition.x > 89f)
        {
            leftLine2.rectTransform.anchoredPosition += new Vector2(-500 * Time.deltaTime, 0);
        }
        if (rightline1.rectTransform.anchoredPosition.x > 76f)
        {
            rightline1.rectTransform.anchoredPosition += new Vector2(-500 * Time.deltaTime, 0);
        }
        // Only rightline2 starts the cube drop. For example, starting at x -500 it arrives after
        // one second.
        if (rightline2.rectTransform.anchoredPosition.x < 0f)
        {
            rightline2.rectTransform.anchoredPosition += new Vector2(500 * Time.deltaTime, 0);
        }
        else
        {
            dropCube = true;
        }
    }

}
