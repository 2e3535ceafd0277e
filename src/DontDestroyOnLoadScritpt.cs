using UnityEngine;

public class DontDestroyOnLoadScritpt : MonoBehaviour
{

    /// <summary>
    /// Empty, so attaching this component changes nothing at runtime.
    /// </summary>
    void Start()
    {
    }
}
