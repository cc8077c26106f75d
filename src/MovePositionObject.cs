/*
 * Moves a Rigidbody2D at a constant velocity each physics step through MovePosition, scaled by
 * fixedDeltaTime.
 */
using UnityEngine;

public class MovePositionObject : MonoBehaviour
{
    public Vector2 velocity;
    public Rigidbody2D rb2D;

    // Use this for initialization
    void Start()
    {
        rb2D = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        rb2D.MovePosition(rb2D.position + velocity * Time.fixedDeltaTime);
    }
}
