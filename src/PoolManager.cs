/*
 * Keeps one list of copies for each message prefab and hands copies out through static getters,
 * which reach the instance stored in Awake. Get reuses the first inactive copy or instantiates a
 * new one and adds it to the list, then starts a coroutine that deactivates the copy after
 * _ShowTime seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Hands out copies of the message prefabs. A copy shows for _ShowTime seconds, then hides and is
/// free to hand out again.
/// </summary>
public class PoolManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the static getters need a PoolManager that has already woken.
    /// </summary>
    private static PoolManager instance;

    public TextMesh _Celebrate;
    public TextMesh _OutOfLife;
    public float _ShowTime = 1;

    private List<GameObject> celebrates = new List<GameObject>();
    private List<GameObject> outOfLives = new List<GameObject>();

    void Awake()
    {
        instance = this;
    }

    public static GameObject getCelebrate()
    {
        return instance.Get(instance._Celebrate, instance.celebrates);
    }

    public static GameObject getOutOfLife()
    {
        return instance.Get(instance._OutOfLife, instance.outOfLives);
    }

    private GameObject Get(TextMesh prefab, List<GameObject> pool)
    {
        // An inactive copy counts as free to hand out.
        GameObject obj = pool.Find(o => !o.activeSelf);
        if (obj == null)
        {
            obj = Instantiate(prefab, Vector3.zero, Quaternion.identity).gameObject;
            pool.Add(obj);
        }

        obj.SetActive(false);
        StartCoroutine(Hide(obj));
        return obj;
    }

    IEnumerator Hide(GameObject obj)
    {
        yield return new WaitForSeconds(_ShowTime);
        obj.SetActive(false);
    }
}
