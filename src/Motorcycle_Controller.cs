using UnityEngine;

/// <summary>
/// The player's bike. The riding physics that reads these values is the engine's; this script
/// tells MyGameManager what happens on the ride: the finish, a fall to the ground and each flip,
/// and LeftRightAnimation which way the player leans.
/// </summary>
public class Motorcycle_Controller : MonoBehaviour
{
    public static Motorcycle_Controller instance;

    public float speed;
    public float groundedWeightFactor;
    public float inAirRotationSpeed;
    public float wheelieStrength;
    public float leanSpeed;

    float lastAngle;
    float turned;

    void Start()
    {
        // Set in Start, so a bike spawned on revive takes over only after the crashed one is gone.
        instance = this;
        lastAngle = transform.eulerAngles.z;
    }

    void Update()
    {
        // The player's lean turns the rider: left below 0, right above 0.
        float lean = Input.GetAxis("Horizontal");
        LeftRightAnimation.left = lean < 0f;
        LeftRightAnimation.right = lean > 0f;

        // Each whole turn about the z axis, either way, is one flip.
        float angle = transform.eulerAngles.z;
        turned += Mathf.DeltaAngle(lastAngle, angle);
        lastAngle = angle;
        if (Mathf.Abs(turned) >= 360f)
        {
            turned -= Mathf.Sign(turned) * 360f;
            MyGameManager.flipCounter++;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name.Contains("Finish"))
            MyGameManager.instance.PreLevelUp();
        // The rider has hit the ground.
        if (other.gameObject.name.Contains("Ground"))
            MyGameManager.instance.ReviveSession();
    }

    public void DestroyGameObject()
    {
        Destroy(gameObject);
    }
}
