using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses instances per prefab: destroyPooled deactivates an instance and keeps it as a spare, and
/// createPooled activates the oldest spare or instantiates the prefab when there is none. A spare keeps the
/// parent and state it had when returned, and one destroyed with its parent is skipped.
/// </summary>
public class ObjectPoolManager : MonoBehaviour
{
    static ObjectPoolManager s_Instance;
    static Dictionary<GameObject, Queue<GameObject>> s_Spares = new Dictionary<GameObject, Queue<GameObject>>();
    static Dictionary<GameObject, GameObject> s_PrefabOf = new Dictionary<GameObject, GameObject>();

    public static GameObject createPooled(GameObject prefab)
    {
        GameObject obj = TakeSpare(prefab);
        if (obj == null)
        {
            obj = Instantiate(prefab);
            s_PrefabOf[obj] = prefab;
        }
        obj.SetActive(true);
        return obj;
    }

    public static GameObject createPooled(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        GameObject obj = TakeSpare(prefab);
        if (obj == null)
        {
            obj = Instantiate(prefab, position, rotation);
            s_PrefabOf[obj] = prefab;
        }
        else
        {
            obj.transform.position = position;
            obj.transform.rotation = rotation;
        }
        obj.SetActive(true);
        return obj;
    }

    /// <summary>
    /// An object already returned is left as it is, so returning it twice keeps one spare. An
    /// object the pool did not make is destroyed.
    /// </summary>
    public static void destroyPooled(GameObject obj)
    {
        GameObject prefab;
        if (!s_PrefabOf.TryGetValue(obj, out prefab))
        {
            Destroy(obj);
            return;
        }
        Queue<GameObject> spares;
        if (!s_Spares.TryGetValue(prefab, out spares))
        {
            spares = new Queue<GameObject>();
            s_Spares.Add(prefab, spares);
        }
        if (spares.Contains(obj))
        {
            return;
        }
        obj.SetActive(false);
        spares.Enqueue(obj);
    }

    public static void destroyPooled(GameObject obj, float delay)
    {
        if (s_Instance == null)
        {
            s_Instance = new GameObject("ObjectPoolManager").AddComponent<ObjectPoolManager>();
            DontDestroyOnLoad(s_Instance.gameObject);
        }
        s_Instance.StartCoroutine(DestroyPooledLater(obj, delay));
    }

    static IEnumerator DestroyPooledLater(GameObject obj, float delay)
    {
        yield return new WaitForSeconds(delay);
        destroyPooled(obj);
    }

    static GameObject TakeSpare(GameObject prefab)
    {
        Queue<GameObject> spares;
        if (s_Spares.TryGetValue(prefab, out spares))
        {
            while (spares.Count > 0)
            {
                GameObject obj = spares.Dequeue();
                if (obj != null)
                {
                    return obj;
                }
                s_PrefabOf.Remove(obj);
            }
        }
        return null;
    }
}
