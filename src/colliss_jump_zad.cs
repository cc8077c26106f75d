using UnityEngine;

/*
 * Ground sensor of the rear wheel: isGrounded_zad is true while the wheel stands on something, so that
 * hel_contr.JumpF may push the bike up.
 */
public class colliss_jump_zad : MonoBehaviour
{
public static bool isGrounded_zad;

	void OnCollisionEnter2D(Collision2D coll)
	{
		isGrounded_zad = true;
	}

	void OnCollisionStay2D(Collision2D coll)
	{
		isGrounded_zad = true;
	}

	void OnCollisionExit2D(Collision2D coll)
	{
		isGrounded_zad = false;
	}

}
