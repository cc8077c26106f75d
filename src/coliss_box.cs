using UnityEngine;

/*
 * Joins the editor's select box to Draw_my: the box is a trigger with a kinematic body, so a shape that
 * enters it is selected and a shape that leaves it is let go.
 */
public class coliss_box : MonoBehaviour
{

	void Start()
	{
		GetComponent<Collider2D>().isTrigger = true;
		Rigidbody2D body = gameObject.AddComponent<Rigidbody2D>();
		body.isKinematic = true;
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		Camera.main.SendMessage("select_object_box", coll.gameObject);
	}

	void OnTriggerExit2D(Collider2D coll)
	{
		Camera.main.SendMessage("cancel_object_box", coll.gameObject);
	}

}
