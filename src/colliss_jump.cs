using UnityEngine;

/*
 * Ground sensor of the front wheel: isGrounded is true while the wheel stands on something, so that
 * hel_contr.JumpF may push the bike up.
 */
public class colliss_jump : MonoBehaviour
{
public static bool isGrounded;

	void OnCollisionEnter2D(Collision2D coll)
	{
		isGrounded = true;
	}

	void OnCollisionStay2D(Collision2D coll)
	{
		isGrounded = true;
	}

	void OnCollisionExit2D(Collision2D coll)
	{
		isGrounded = false;
	}

}
