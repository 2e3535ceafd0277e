using UnityEngine;

public class loadingPanel : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // The panel is removed ten seconds after it starts, whether or not loading has finished.
        Destroy(this.gameObject, 10f);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
