using UnityEngine;

/// <summary>
/// Empty component; it holds no state and runs nothing in Start or Update.
/// </summary>
public class Loading : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }    
}
