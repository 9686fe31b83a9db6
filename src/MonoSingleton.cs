using UnityEngine;

/// <summary>
/// Instance is the scene's one T: found in the scene and kept, or created on a new GameObject
/// where the scene has none. A destroyed instance is found or made again.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return instance;
        }
    }
}
