using UnityEngine;

/// <summary>
/// MonoBehaviour singleton: Instance is the live T in the scene, or else a new object holding one
/// that survives scene changes.
/// </summary>
public class SingletonDonDestoryMono<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // Unity null: the cached one may have been destroyed since.
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
            }

            if (_instance == null)
            {
                var go = new GameObject(typeof(T).Name);
                _instance = go.AddComponent<T>();
                DontDestroyOnLoad(go);
            }
            return _instance;
        }
    }
}
