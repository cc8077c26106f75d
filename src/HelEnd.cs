/*
 * On a 2D collision whose relative speed exceeds Sensitivity, sets join.upal to true once per
 * contact point.
 */
using UnityEngine;

public class HelEnd : MonoBehaviour
{
    public float Sensitivity;
    public GameObject player;
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.relativeVelocity.magnitude > Sensitivity)
        {
            foreach (ContactPoint2D contact in coll.contacts)
            {
                join.upal=true;
            }
        }
    }   
}
