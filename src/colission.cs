using UnityEngine;

/*
 * Contact sensor of the front wheel: isColl is 1 while the wheel touches something, 0 once contact ends.
 * hel_contr plays the ride sound by it.
 */
public class colission : MonoBehaviour
{
public static int isColl;

	void OnCollisionEnter2D(Collision2D coll)
	{
		isColl = 1;
	}

	void OnCollisionStay2D(Collision2D coll)
	{
		isColl = 1;
	}

	void OnCollisionExit2D(Collision2D coll)
	{
		isColl = 0;
	}

}
