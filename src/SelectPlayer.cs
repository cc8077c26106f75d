/*
 * Shows the character chosen in GB.PLAYER by activating that entry of Players at start.
 */
using UnityEngine;

public class SelectPlayer : MonoBehaviour {

	public GameObject[] Players;
    public int SelectPlayers;
	// Use this for initialization
	void Start () 
    {
        Players[GB.PLAYER].SetActive(true);
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
