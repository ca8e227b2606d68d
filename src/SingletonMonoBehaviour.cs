/*
 * Gives each subclass T one shared instance. On first use, Instance finds an active T in the scene
 * and caches it, logging an error if none exists. Awake then removes any extra T component.
 */
using UnityEngine;


public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{

    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));

                if (instance == null)
                {
                    Debug.LogError(typeof(T) + " is nothing");
                }
            }

            return instance;
        }
    }

    protected void Awake()
    {
        CheckInstance();
    }

    protected bool CheckInstance()
    {
        if (this == Instance)
        {
            return true;
        }

        // Only the duplicate component is destroyed, not its GameObject.
        Destroy(this);
        return false;
    }
}
