// A plain stand-in for the Unity engine so the scripts run here; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		internal Vector3 (N.Vector3 v) : this(v.X, v.Y, v.Z) {}
		internal N.Vector3 N => new N.Vector3(x, y, z);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.N + b.N);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3(a.N - b.N);
		public static Vector3 operator - (Vector3 a) => new Vector3(-a.N);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3(a.N * d);
	}

	public struct Quaternion {
		N.Quaternion q;
		Quaternion (N.Quaternion q) { this.q = q; }
		public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
		// x right, y up, z forward
		public static Quaternion LookRotation (Vector3 forward) =>
			new Quaternion(N.Quaternion.CreateFromRotationMatrix(N.Matrix4x4.CreateWorld(default, -forward.N, N.Vector3.UnitY)));
		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Slerp(a.q, b.q, Mathf.Clamp(t, 0, 1)));
		public static Vector3 operator * (Quaternion rotation, Vector3 v) => new Vector3(N.Vector3.Transform(v.N, rotation.q));
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
		public Vector3 GetPoint (float distance) => origin + direction * distance;
	}

	public struct Plane {
		Vector3 normal, point;
		public Plane (Vector3 inNormal, Vector3 inPoint) { normal = inNormal; point = inPoint; }
		public bool Raycast (Ray ray, out float enter) {
			float along = N.Vector3.Dot(normal.N, ray.direction.N);
			enter = along == 0 ? 0 : N.Vector3.Dot(normal.N, (point - ray.origin).N) / along;
			return enter > 0;
		}
	}

	public static class Mathf {
		public static float Clamp (float value, float min, float max) => Math.Clamp(value, min, max);
		public static float Sqrt (float f) => MathF.Sqrt(f);
	}

	public static class Time {
		/// <summary>
		/// Fixed here, whereas Unity's deltaTime is the measured length of the last frame.
		/// </summary>
		public static float deltaTime => 0.02f; // one fixed step a frame
	}

	public static class Screen {
		public static bool lockCursor;
	}

	public enum KeyCode { Escape }
	public enum ForceMode { Force, VelocityChange }

	// The host holds the names pressed in each frame
	public static class Input {
		static HashSet<string> held = new(), last = new();
		public static Vector3 mousePosition;
		public static void Hold (params string[] names) { last = held; held = new(names); }
		public static bool GetButton (string name) => held.Contains(name);
		public static bool GetButtonDown (string name) => GetButton(name) && !last.Contains(name);
		public static float GetAxis (string name) => GetButton(name) ? 1 : GetButton("-" + name) ? -1 : 0;
		public static bool GetKey (KeyCode key) => GetButton(key.ToString());
		public static bool GetMouseButtonDown (int button) => GetButtonDown("Mouse" + button);
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		/// <summary>
		/// The type is ignored in this stub; Unity adds the required component when the script is
		/// added.
		/// </summary>
		public RequireComponent (Type type) {}
	}

	public class GameObject {
		static List<GameObject> all = new();
		internal List<Component> components = new();
		public string name, tag;
		public Transform transform;
		public GameObject (string name) { this.name = name; all.Add(this); transform = AddComponent<Transform>(); }
		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public T GetComponent<T> () where T : Component => components.OfType<T>().FirstOrDefault();
		public T AddComponent<T> () where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add(component);
			Engine.Send(new[] { component }, "Awake");
			return component;
		}
		public static GameObject FindWithTag (string tag) => all.FirstOrDefault(g => g.tag == tag);
		internal static List<T> All<T> () => all.SelectMany(g => g.components).OfType<T>().ToList();
	}

	public class Component {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Collider collider => gameObject.collider;
		public Rigidbody rigidbody => gameObject.rigidbody;
	}

	public class MonoBehaviour : Component {}

	public class Transform : Component {
		Vector3 offset;
		/// <summary>
		/// Rotation and position are not combined with the parent's, so a child follows its
		/// parent's position but not its turning, unlike Unity.
		/// </summary>
		public Quaternion rotation = Quaternion.identity;
		Vector3 origin => parent?.position ?? default;
		public Vector3 position {
			get => origin + offset;
			set => offset = value - origin;
		}
		public Transform parent {
			get;
			set { var world = position; field = value; position = world; }
		}
		public Transform Find (string childName) => GameObject.All<Transform>().FirstOrDefault(t => t.parent == this && t.gameObject.name == childName);
		public Vector3 TransformDirection (Vector3 direction) => rotation * direction;
	}

	public class Camera : Component {
		public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
		// a 60 degree vertical view on an 800 x 600 screen
		public Ray ScreenPointToRay (Vector3 point) {
			float pixel = MathF.Tan(MathF.PI / 6) / 300;
			return new Ray(transform.position, transform.rotation * new Vector3((point.x - 400) * pixel, (point.y - 300) * pixel, 1));
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1;
		public bool isKinematic, useGravity = true, freezeRotation;
		internal List<Collider> triggers = new();
		public void AddForce (Vector3 force, ForceMode mode = ForceMode.Force) => velocity += mode == ForceMode.Force ? force * (Time.deltaTime / mass) : force;
	}

	// An axis-aligned box around its object's position
	public class Collider : Component {
		public bool enabled = true, isTrigger;
		internal virtual N.Vector3 half => new N.Vector3(0.5f);
	}

	public class BoxCollider : Collider {
		public Vector3 size = new Vector3(1, 1, 1);
		internal override N.Vector3 half => size.N / 2;
	}

	/// <summary>
	/// Has no radius and collides as a one-metre box in this stub, unlike Unity's sphere.
	/// </summary>
	public class SphereCollider : Collider {}

	/// <summary>
	/// Carries no data here, unlike Unity's, which holds the other collider and the contact points.
	/// </summary>
	public class Collision {}

	public static class Physics {
		static HashSet<(Collider, Collider)> ignored = new();

		public static void IgnoreCollision (Collider a, Collider b, bool ignore = true) {
			foreach (var pair in new[] { (a, b), (b, a) })
				if (ignore) ignored.Add(pair); else ignored.Remove(pair);
		}

		// With 0.01 m of contact offset a touched collider is met
		public static bool Raycast (Vector3 origin, Vector3 direction, float maxDistance) {
			var d = N.Vector3.Normalize(direction.N);
			return GameObject.All<Collider>().Any(c => {
				var p = c.transform.position.N - origin.N;
				var half = c.half + new N.Vector3(0.01f);
				var a = (p - half) / d;
				var b = (p + half) / d;
				var near = N.Vector3.Min(a, b);
				var far = N.Vector3.Max(a, b);
				float enter = Math.Max(near.X, Math.Max(near.Y, near.Z));
				return c.enabled && enter > 0 && enter <= Math.Min(maxDistance, Math.Min(far.X, Math.Min(far.Y, far.Z)));
			});
		}

		// A move into a solid collider is taken back
		internal static void Step () {
			// A body without a collider is not moved at all in this stub, whereas Unity still
			// applies gravity and velocity to it.
			foreach (var body in GameObject.All<Rigidbody>().Where(b => !b.isKinematic && b.collider != null)) {
				if (body.useGravity) body.velocity.y -= 9.81f * Time.deltaTime;
				var t = body.transform;
				bool hit = false;
				foreach (var axis in new[] { N.Vector3.UnitX, N.Vector3.UnitY, N.Vector3.UnitZ }) {
					var move = new Vector3(body.velocity.N * axis);
					var before = t.position;
					t.position += move * Time.deltaTime;
					if (Overlapping(body.collider, false).Any()) {
						t.position = before;
						body.velocity -= move;
						hit = true;
					}
				}
				var scripts = body.gameObject.components;
				if (hit) Engine.Send(scripts, "OnCollisionStay", new Collision());
				var triggers = Overlapping(body.collider, true);
				// Trigger messages go only to the moving body's scripts here; Unity also sends
				// them to the trigger's own object.
				foreach (var trigger in triggers.Except(body.triggers)) Engine.Send(scripts, "OnTriggerEnter", trigger);
				foreach (var trigger in body.triggers.Except(triggers)) Engine.Send(scripts, "OnTriggerExit", trigger);
				body.triggers = triggers;
			}
		}

		static List<Collider> Overlapping (Collider a, bool triggers) => GameObject.All<Collider>().Where(b =>
			b.enabled && b.isTrigger == triggers && b.gameObject != a.gameObject && !ignored.Contains((a, b)) && Overlap(a, b)).ToList();

		static bool Overlap (Collider a, Collider b) {
			var gap = N.Vector3.Abs(a.transform.position.N - b.transform.position.N) - a.half - b.half;
			return gap.X < 0 && gap.Y < 0 && gap.Z < 0;
		}
	}

	public static class Engine {
		static HashSet<MonoBehaviour> started = new();

		public static void Frame () {
			var scripts = GameObject.All<MonoBehaviour>();
			Send(scripts.Where(started.Add).ToList(), "Start");
			Send(scripts, "FixedUpdate");
			Physics.Step();
			Send(scripts, "Update");
		}

		// Calls a script's private method and logs what it throws
		internal static void Send (IEnumerable<Component> components, string message, params object[] args) {
			// Only non-public methods are found in this stub, while Unity also calls public
			// message methods.
			foreach (var script in components.OfType<MonoBehaviour>())
				try { script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(script, args); }
				catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
		}
	}
}
