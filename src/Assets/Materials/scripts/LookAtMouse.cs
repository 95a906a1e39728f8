using UnityEngine;

//attach this script to a game object you want to rotate towards the mouse
public class LookAtMouse : MonoBehaviour {
	//rotation speed factor
	public float rotationSpeed = 2500f;
	
	// Rotate object towards the mouse
	void FixedUpdate () {
		//define a plane for the raycast
		Plane plane = new Plane(Vector3.up, transform.position);
		
		//define a Ray to be cast from the camera through the mouse position
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		
		
		//get the point where the ray hit the plane in 3D space
		float dist = 0f;
		
		// Fails when the ray is parallel to or points away from the plane; rotation then stays
		// unchanged.
		if (plane.Raycast(ray, out dist)) {
			// Slerp clamps its factor to 1, so 2500 × a 0.02 s step = 50 snaps instantly.
			Vector3 v3Pos = ray.GetPoint(dist);
			
			//calculate rotation
			Quaternion rot = Quaternion.LookRotation(v3Pos - transform.position);
			
			//rotate the object
			transform.rotation = Quaternion.Slerp(transform.rotation, rot, rotationSpeed * Time.deltaTime);
			
		}
	}

}
