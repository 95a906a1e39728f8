using UnityEngine;

/// <summary>
/// The rigidbody property used throughout relies on this Rigidbody being present.
/// </summary>
[RequireComponent (typeof(BoxCollider))]
[RequireComponent (typeof(Rigidbody))]
public class PlayerController : MonoBehaviour {
	//control mode; only using third person mode for now
	//current implementation is that the character will run toward where 
	//it is facing with the wasd input and the mouse will make the character turn to face it.
	//the mouse will also control the camera with this control mode.
	
	private bool grounded = false;
	public bool isPlayerHoldingItem = false;
	public GameObject hands;
	public GameObject itemNearPlayer;
	public GameObject itemInHands;
	public GameObject worldObject;
	public Collider playerCollider;
	
	public float playerSpeed = 2.5f, playerSpeedWalk = 1.5f, playerSpeedRun = 4.5f, 
							  	maxVelocityChange = 10.0f; //Player's velocity variables
	public float jumpHeight = 1.0f; //Player's jump height
	public bool canJump = true; //Player can jump currently
	public float gravity = 10.0f; //Gravity value
	
	public bool canPickUpItems = true;
	
	void Awake () {
		// Stops contacts from tipping the body over.
		rigidbody.freezeRotation = true;
		// Gravity is applied by hand in FixedUpdate, scaled by mass so gravity acts as an
		// acceleration.
		rigidbody.useGravity = false;
	}
	
	void FixedUpdate () {
		// Set by OnCollisionStay in the previous physics step; any contact counts, walls included.
		if (grounded) { //If our character is currently touching something
			// Calculate how fast player should be moving based on character's forward
		  // and side movement axes.
		  Vector3 targetVelocity = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
		  targetVelocity = transform.TransformDirection(targetVelocity); //Convert movementSpeed variable to actual velocity
		  if (Input.GetButton("Walk")) {
			  targetVelocity *= playerSpeedWalk;
		  }
		  else if (Input.GetButton("Run")) {
			  targetVelocity *= playerSpeedRun;
		  }
		  else {
			  targetVelocity *= playerSpeed; 
		  }// Keep initial velocity
		  Vector3 velocity = rigidbody.velocity;
	 
	 		Vector3 velocityChange = (targetVelocity - velocity);
	 
		  // Limit velocity change to players max velocity
		  velocityChange.x = Mathf.Clamp(velocityChange.x, -maxVelocityChange, maxVelocityChange);
		  velocityChange.z = Mathf.Clamp(velocityChange.z, -maxVelocityChange, maxVelocityChange);
		  // Horizontal control never cancels falling or jump speed.
		  velocityChange.y = 0;
		 
		  //Add the new calculated velocity change to the players current velocity to create the new velocity
		  rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);
		  
		  if (canJump && Input.GetButtonDown("Jump")) // The player can jump if they are touching the ground
		   {  //Apply jump force vertically to the player
			  rigidbody.velocity = new Vector3(velocity.x, CalculateJumpVerticalSpeed(), velocity.z);
		   }
		}
		
		
		if (Input.GetButtonDown("Use") && isPlayerHoldingItem == false && canPickUpItems == true && itemNearPlayer != null) {
			PickUpItem(itemNearPlayer);
	 	}
		
		if (Input.GetButtonDown("Drop") && isPlayerHoldingItem == true) {
			DropItem(itemInHands);
		}
		
		 // Apply downward gravity to the player
		 rigidbody.AddForce(new Vector3(0, -gravity * rigidbody.mass, 0));
		 // Cleared each step so leaving all contacts leaves the player ungrounded.
		 grounded = false; //Player is in the air, not on the ground
		
	}
	
	
	/// <summary>
	/// v = sqrt(2·g·h), e.g. jumpHeight 1 and gravity 10 give sqrt(20) ≈ 4.47.
	/// </summary>
	float CalculateJumpVerticalSpeed () {
	 //This calculation allows the player to jump a specific height
	 //according to their jumpHeight variable
	 return Mathf.Sqrt(2 * jumpHeight * gravity);
	}
	
	void OnCollisionStay (Collision collision) {
		 //Determine if close to the ground
	 	grounded = true;
		// Jumping needs floor within 1.0 below and no wall within 0.5 ahead.
		canJump = false; //until the floor is found
		
		//Floor checking
		Vector3 floor = gameObject.transform.TransformDirection(-Vector3.up); //define downwards raycast
		if (Physics.Raycast(gameObject.transform.position, floor, 1.0f)) {
			canJump = true;
		}
		
		//Wall checking
		Vector3 wall = gameObject.transform.TransformDirection(Vector3.forward); //define forward raycast
		if (!canJump || Physics.Raycast(gameObject.transform.position, wall, 0.5f)) {
			canJump = false;
		}
		else {
			canJump = true;
		}
		
	}
	
	void OnTriggerEnter (Collider trigger) { //object with Item script attached
		Transform parent = trigger.transform.parent;
		// The trigger is a child of the item; its parent must carry Item.
		if (parent != null && parent.gameObject.GetComponent<Item>() != null) {
			itemNearPlayer = parent.gameObject;
		}
	
	}
	
	void OnTriggerExit (Collider trigger) { //walked away from the item
		// Leaving some other item's trigger keeps the current one.
		if (itemNearPlayer != null && trigger.transform.parent == itemNearPlayer.transform) {
			itemNearPlayer = null;
		}
	}
	
	/// <summary>
	/// The item needs a BoxCollider, a Rigidbody and a child "Pickup" with a SphereCollider; hands
	/// must be set.
	/// </summary>
	public void PickUpItem (GameObject item) {
		itemInHands = item;
		 //player should be able to move around the item they are holding without running into it 
		 Physics.IgnoreCollision(playerCollider, item.GetComponent<BoxCollider>(), true);

		 //make the player not be able to pick up any more items
		 item.transform.Find("Pickup").gameObject.GetComponent<SphereCollider>().enabled = false;
		
		 item.transform.parent = hands.transform;
		 //set to kinematic to prevent lag
		 item.rigidbody.isKinematic = true;
		 item.transform.position = hands.transform.position;
		 item.transform.rotation = hands.transform.rotation;
		
		 canPickUpItems = false;
		 isPlayerHoldingItem = true;
		 
		
	}
	
	public void DropItem (GameObject item) {
		 Physics.IgnoreCollision(playerCollider, item.GetComponent<BoxCollider>(), false);

		 item.rigidbody.isKinematic = false;
		 // The item is released where the hands were; worldObject must be set.
		 item.transform.parent = worldObject.transform;
		 item.transform.Find("Pickup").gameObject.GetComponent<SphereCollider>().enabled = true;
		
		 canPickUpItems = true;
		 // itemInHands still points at the dropped item; this flag is what gates Drop.
		 isPlayerHoldingItem = false;
		 	
	} 
}
