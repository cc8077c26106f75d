/*
 * Switches straight to the "menu" scene as soon as this object starts.
 */
using UnityEngine;

public class StartScene : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
		
		UnityEngine.SceneManagement.SceneManager.LoadScene ("menu");
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
