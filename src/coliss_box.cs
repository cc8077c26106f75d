using UnityEngine;

/*
 * Joins the editor's select box to Draw_my: Draw_my.beganBoxSel makes the box a trigger with a kinematic
 * body, so a shape that enters it is selected and a shape that leaves it is let go.
 */
public class coliss_box : MonoBehaviour
{

	void OnTriggerEnter2D(Collider2D coll)
	{
		Camera.main.SendMessage("select_object_box", coll.gameObject);
	}

	void OnTriggerExit2D(Collider2D coll)
	{
		Camera.main.SendMessage("cancel_object_box", coll.gameObject);
	}

}
