using UnityEngine;

/// <summary>
/// Base for a component of which the scene holds one: Instance finds it once and keeps it until it
/// is destroyed.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
