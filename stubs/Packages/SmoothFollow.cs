// Stand-in for SmoothFollow, the camera script of Unity's standard assets: the camera keeps
// behind and above its target.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 10f;
    public float height = 5f;

    void LateUpdate()
    {
        if (target)
            transform.position = target.position + new Vector3(0f, height, -distance);
    }
}
