/*
 * Ends the level once, when the player object named "tors_a" enters this trigger while GB.dead is
 * false.
 */
using UnityEngine;

public class FinishCollision : MonoBehaviour 
{
public static bool fin;

	void OnTriggerEnter2D(Collider2D coll)
	{

		if (coll.gameObject.tag == "player" && !fin && !GB.dead && coll.gameObject.name=="tors_a") {
			Camera.main.SendMessage ("Finish_level");
			print("FINISH HEL");
			fin = true;
		}

	}

}
