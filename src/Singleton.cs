using UnityEngine;

/// <summary>
/// The one T, made on first use on a new GameObject kept across scenes, and made again if that
/// object was destroyed.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T mInstance;

    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject container = new GameObject(typeof(T).Name);
                mInstance = container.AddComponent<T>();
                DontDestroyOnLoad(container);
            }

            return mInstance;
        }
    }
}
