/*
 * Each LateUpdate, places this object at the target's local position plus offset; with isShadow, y
 * is pinned to 0.01.
 */
using UnityEngine;

public class Tracer : MonoBehaviour
{
    public Transform target;
    public bool isShadow = false;
    public Vector3 offset;


    void LateUpdate()
    {
        if (this.target != null)
        {
            Vector3 position = this.target.localPosition + offset;
            if (this.isShadow)
            {
                position.y = 0.01f;
            }
            this.transform.localPosition = position;
        }
    }
}
