/*
 * Per-type singleton base. Instance returns the cached T, otherwise one found in the scene,
 * otherwise a new GameObject named after T that survives scene loads. Awake keeps the first
 * instance and destroys duplicates.
 */
using UnityEngine;

public class Singleton<T>: MonoBehaviour where T : MonoBehaviour
{
    private static T instance;
    private static object instanceLock = new object();
    private static bool applicationIsQuitting = false;
    public static T Instance
    {
        get
        {
            if(applicationIsQuitting)
            {
                return null;
            }

            lock (instanceLock)
            {
                if(instance == null)
                {
                    instance = FindObjectOfType<T>();
                }

                if(instance == null)
                {
                    var go = new GameObject();
                    go.name = typeof(T).Name;
                    instance = go.AddComponent<T>();
                    DontDestroyOnLoad(go);
                }
            }

            return instance;
        }
    }

    /// <summary>
    /// Sets the per-type flag when the application quits; from then on Instance returns null.
    /// </summary>
    private void OnApplicationQuit()
    {
        applicationIsQuitting = true;
    }

    public virtual void Awake()
    {
        if (instance == null)
        {
            instance = this as T;
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
