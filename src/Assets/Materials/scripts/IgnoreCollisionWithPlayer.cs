using UnityEngine;

public class IgnoreCollisionWithPlayer : MonoBehaviour {
	//Attach this script to anything you want to ignore collisions with the player. 
	GameObject player; // Declare Player object variable
	
	// Use this for initialization
	void Start () {
		player = GameObject.FindWithTag ("Player"); // Find the player by tag
		// Throws if no object is tagged Player when Start runs, since player is then null.
		Physics.IgnoreCollision(player.collider, this.collider); //Ignore physics collisions with the player
	}
	
	// Update is called once per frame
	void Update () {
		
	}

}
