/*
 * Resolves Instance lazily on first access: it reuses the first T found in the scene, logs an
 * error if there are several, or else creates a hidden, unsaved GameObject carrying a new T.
 */
using UnityEngine;

public class MonoBehaviourSingleton<T> : MonoBehaviour where T : Component
{
    protected static T _instance;

    /// <summary>
    /// Returns the instance of this singleton.
    /// </summary>
    public static T Instance
    {
        get
        {
            // Unity's overloaded null check also treats a destroyed instance as null, so the
            // lookup runs again after the cached one is destroyed.
            if (_instance == null)
            {
                // Search for existing instance.
                T[] objects = FindObjectsOfType(typeof(T)) as T[];

                if (objects.Length > 0)
                {
                    _instance = objects[0];
                }

                if (objects.Length > 1)
                {
                    Debug.LogError("There is more than one " + typeof(T).Name + " in the scene.");
                }

                if (_instance == null)
                {
                    GameObject singleton = new GameObject();
                    singleton.hideFlags = HideFlags.HideAndDontSave;
                    _instance = singleton.AddComponent<T>();
                }
            }
            return _instance;
        }
    }
}
