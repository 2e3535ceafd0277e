using UnityEngine;

public class DontDestroyOnLoadScritpt : MonoBehaviour
{

    /// <summary>
    /// Keeps the object it sits on across scene loads.
    /// </summary>
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }
}
