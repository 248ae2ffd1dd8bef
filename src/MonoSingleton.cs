/*
 * Keeps one shared instance of a component type: Awake registers the object, Instance finds or
 * creates it on first use, and OnDestroy or DestroyInstance clear it.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : Component
{
    private static T instance;

    protected void Awake()
    {
        // When another object already holds the instance, that older object is destroyed and this
        // one takes over, so the newest one wins.
        if (instance != null && instance.gameObject != this.gameObject)
        {
            Destroy(instance.gameObject);
            instance = GetComponent<T>();
        }
        else if(instance == null)
        {
            instance = GetComponent<T>();
        }
    }

    public static void DestroyInstance()
    {
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }
        instance = null;
    }

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(T)) as T;
                if (instance == null)
                {
                    // If none exists in the scene, a new GameObject named after the type is
                    // created and kept across scene loads.
                    var singletonObject = new GameObject(typeof(T).Name);
                    singletonObject.AddComponent<T>();

                    DontDestroyOnLoad(singletonObject);
                }
            }
            return instance;
        }        

    }

    public void Setup()
    {
    }

    public static bool IsValidate
    {
        get
        {
            return instance != null;
        }
    }

    public void OnDestroy()
    {
        if (instance != null && instance.gameObject == this.gameObject)
        {
            instance = null;
        }
    }
}
