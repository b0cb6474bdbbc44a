/*
 * Keeps the first T whose Awake runs as Instance and marks it to survive scene loads; any later
 * copy destroys its own GameObject.
 */
using UnityEngine;

public class MonoBehaviourSingletonPersistent<T> : MonoBehaviour where T : Component
{
    /// <summary>
    /// Returns the instance of this singleton.
    /// </summary>
    public static T Instance { get; private set; }

    public virtual void Awake()
    {
        if (Instance == null)
        {
            Instance = this as T;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(base.gameObject);
        }
    }
}
