// Plays the Unity editor's part: builds the level in place of a scene and runs a frame a line of input.
using System;
using UnityEngine;

public static class Example {
	/// <summary>
	/// Sets the position before the parent, and assigning a parent keeps the world position, so x,
	/// y and z are world coordinates even for a child.
	/// </summary>
	static GameObject Make (string name, float x, float y, float z, GameObject parent = null) {
		var g = new GameObject(name);
		g.transform.position = new Vector3(x, y, z);
		g.transform.parent = parent?.transform;
		return g;
	}

	public static void Main () {
		var world = Make("World", 0, -0.5f, 0);
		world.AddComponent<BoxCollider>().size = new Vector3(20, 1, 20);

		var camera = Make("Main Camera", 0, 10, -5);
		camera.tag = "MainCamera";
		// Looking along minus its own position aims the camera from (0, 10, -5) at the origin,
		// down onto the ground box.
		camera.transform.rotation = Quaternion.LookRotation(-camera.transform.position);
		camera.AddComponent<Camera>();
		camera.AddComponent<LockMouse>();

		var player = Make("Player", 0, 0.5f, 0);
		player.tag = "Player";
		player.AddComponent<BoxCollider>();
		player.AddComponent<Rigidbody>();
		var controller = player.AddComponent<PlayerController>();
		controller.playerCollider = player.collider;
		controller.worldObject = world;
		// The hands sit one metre above the player's centre (world y 1.5 against 0.5) and move
		// with it as a child.
		controller.hands = Make("Hands", 0, 1.5f, 0, player);
		player.AddComponent<LookAtMouse>();

		var crate = Make("Crate", 2, 0.25f, 0);
		crate.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
		crate.AddComponent<Rigidbody>();
		crate.AddComponent<Item>();
		// The pickup trigger is a child at the crate's centre, so it travels with the crate.
		Make("Pickup", 2, 0.25f, 0, crate).AddComponent<SphereCollider>().isTrigger = true;

		var bush = Make("Bush", -2, 0.5f, 0);
		bush.AddComponent<BoxCollider>();
		bush.AddComponent<IgnoreCollisionWithPlayer>();

		string line;
		// Each input line is one frame, its space-separated words being the names held during it;
		// an empty line holds nothing and releases everything.
		while ((line = Console.ReadLine()) != null) {
			var words = line.Split(' ');
			if (line.StartsWith("mouse ")) {
				Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
				// The words of a mouse line are not button names, so that frame runs with nothing
				// held.
				words = [];
			}
			Input.Hold(words);
			Engine.Frame();
			var p = player.transform.position;
			// Turns the forward axis by the player's rotation; only x and z are printed, as the
			// facing across the ground.
			var f = player.transform.rotation * Vector3.forward;
			var c = crate.transform.position;
			Console.WriteLine($"player {p.x:F2} {p.y:F2} {p.z:F2} facing {f.x:F2} {f.z:F2} crate {c.x:F2} {c.y:F2} {c.z:F2} holding {controller.isPlayerHoldingItem} can jump {controller.canJump} cursor locked {Screen.lockCursor}");
		}
	}
}
