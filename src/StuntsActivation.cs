/*
 * Reacts to contacts on a stunt piece. A front-wheel hit starts the previous object's Animator
 * after half a second, wood pieces fall and are destroyed, a wind hit keeps lifting that object
 * every frame, and a layer-8 hit starts the next object's Animator.
 */
using UnityEngine;

public class StuntsActivation : MonoBehaviour
{
    GameObject col;
    public GameObject previous, next;

    bool uplift;
    void OnCollisionEnter(Collision other)
    {

        if (other.gameObject.name.Contains("front wheel"))
        {
            Invoke("PostRotate", 0.5f);
        }
        if (other.gameObject.name.Contains("wood"))
        {
            if (other.gameObject.GetComponent<Rigidbody>())
            {
                other.gameObject.GetComponent<Rigidbody>().isKinematic = false;
                // Removed one second after it is made to fall.
                Destroy(other.gameObject, 1);
            }
        }
        if (other.gameObject.name.Contains("Wind"))
        {
            Debug.Log("Wind");
            col = other.gameObject;
            // Once this is set, Update keeps raising the stored object and nothing stops it.
            uplift = true;
        }

        // next is optional; when it is null this step is skipped.
        if (other.gameObject.layer == 8 && next != null)
            next.GetComponent<Animator>().enabled = true;

    }
    private void Update()
    {
        if (uplift)
        {
            // Rises 0.09 units per frame, so the speed depends on the frame rate.
            col.transform.position += new Vector3(0, 0.09f, 0);
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name.Contains("Wind"))
        {
            Debug.Log(gameObject.transform.parent.name);
            // Entering a wind trigger raises this object's parent by one unit.
            gameObject.transform.parent.position += new Vector3(0,1,0);
        }
    }

    void PostRotate()
    {
        if (previous)
            previous.GetComponent<Animator>().enabled = true;
    }
}
