/*
 * Halves the distance of every SpringJoint2D on this object once at start, so connected bodies
 * settle at half their set spacing.
 */
using UnityEngine;
using UnityEngine.UI;

public class spJoint : MonoBehaviour {

	public GameObject charSc;
	// Use this for initialization
	void Start () {

			var springs = GetComponents<SpringJoint2D>();
			
			foreach (var spring in springs)
			{
			spring.distance = spring.distance *0.5f;
			}
	}

	// Update is called once per frame
	void Update () {



	}
}
