using UnityEngine;

public class LockMouse : MonoBehaviour {
	public bool isMouseLocked;
	
	// Use this for initialization
	void Start () {
		//Lock the mouse on game start
		Screen.lockCursor = true;
		isMouseLocked = true;
	}
	
	// Update is called once per frame
	void Update () {
		//Pressing Esc releases cursor
		if (Input.GetKey(KeyCode.Escape)) {
			// While Escape is held, a click does not relock, because the click check is the else
			// branch.
			if (isMouseLocked) {
				Screen.lockCursor = false;
				isMouseLocked = false;
			}
		}
		//Clicking the game view locks cursor again
		else if (Input.GetMouseButtonDown(0)) {
			Screen.lockCursor = true;
			isMouseLocked = true;
		}
	}
}
