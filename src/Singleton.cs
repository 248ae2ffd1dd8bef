/*
 * Lazily creates one shared instance of T on first access to Instance. DestroyInstance drops it,
 * so the next access makes a fresh one. IsValidate checks for an instance without creating one.
 */
using System;

public class Singleton<T> where T : class, new()
{
    private static T instance;

    protected Singleton()
    {
    }

    public static void DestroyInstance()
    {
        instance = null;
    }

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                // Needs the public parameterless constructor required by new().
                instance = Activator.CreateInstance<T>();
            }
            return instance;
        }
    }

    public static bool IsValidate()
    {
        return instance != null;
    }
}
