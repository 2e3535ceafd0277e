using UnityEngine;

/// <summary>
/// A checkpoint's trigger. The first time the bike passes it, it is counted and becomes the place
/// that Reset brings the bike back to.
/// </summary>
public class Checkpoint : MonoBehaviour
{
    static Checkpoint last;
    bool passed;

    void OnTriggerEnter(Collider other)
    {
        if (passed || !other.GetComponent<Motorcycle_Controller>())
            return;
        passed = true;
        last = this;
        MyGameManager.isCheckPoint = true;
        MyGameManager.checkPointCounter++;
    }

    /// <summary>
    /// Puts a copy of the current bike at the last checkpoint passed and turns the camera to it;
    /// MyGameManager then destroys the crashed one.
    /// </summary>
    public static void Reset()
    {
        GameObject bike = Instantiate(Motorcycle_Controller.instance.gameObject, last.transform.position, Quaternion.identity);
        Camera.main.GetComponent<SmoothFollow>().target = bike.transform;
    }
}
