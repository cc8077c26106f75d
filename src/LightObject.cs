using UnityEngine;

public class LightObject : MonoBehaviour {
    public int width;
    public int height;
    public float intensity;
    public int tip;
    public int locked;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
