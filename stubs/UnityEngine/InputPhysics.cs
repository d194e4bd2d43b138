// Stand-in for the Unity engine's input, screen, cameras and physics (Input, Screen, Camera,
// Physics2D.OverlapPoint, Rigidbody, box colliders and their trigger and mouse messages). The
// engine is not rebuilt: this is a plain stand-in that lets the game's scripts run; the host
// (Engine) feeds the input.
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Turns the host's queued mouse, key and text events into one frame's input, cleared at frame
	/// end, and answers pointer queries through an orthographic camera and axis-aligned box tests.
	/// Each frame, Physics moves rigidbodies by velocity and finds box pairs that overlap, where
	/// one is a trigger and one has a Rigidbody on itself or a parent. It compares these pairs with
	/// last frame's to send OnTriggerEnter and OnTriggerExit. A mouse-down sends OnMouseDown to the
	/// hit object's active, enabled behaviours.
	/// </summary>
	public enum KeyCode {
		None = 0,
		RightArrow = 275,
		LeftArrow = 276,
		F5 = 286
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public TouchPhase phase;
	}

	public static class Input {
		internal class HostEvent {
			public int kind;
			public Vector2 position;
			public KeyCode key;
			public string text;
		}

		internal static List<HostEvent> pending = new List<HostEvent>();
		static bool down;
		static bool up;
		static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static string typed = string.Empty;

		public static Vector3 mousePosition { get; private set; }
		// The host's one finger this frame (Engine.Drag), or none.
		internal static Touch[] current = new Touch[0];

		public static int touchCount { get { return current.Length; } }
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }

		public static Touch GetTouch(int index) {
			return current[index];
		}

		/// <summary>
		/// Only button 0 is tracked; Unity also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		internal static void Reset() {
			pending.Clear();
			EndFrame();
			current = new Touch[0];
			mousePosition = Vector3.zero;
		}

		// The host's input since the last frame becomes this frame's input.
		internal static void BeginFrame() {
			foreach (HostEvent e in pending) {
				if (e.kind == 0) {
					mousePosition = e.position;
					down = true;
				} else if (e.kind == 1) {
					up = true;
				} else if (e.kind == 2) {
					keysDown.Add(e.key);
				} else {
					typed += e.text;
				}
			}
			pending.Clear();
		}

		internal static void EndFrame() {
			down = false;
			up = false;
			keysDown.Clear();
			typed = string.Empty;
		}
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public static class Screen {
		public static int width { get; set; } = 1920;
		public static int height { get; set; } = 1080;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
	}

	// Orthographic only: the camera's view is 2 * orthographicSize world units high across its pixel
	// rect, centred on its position. With the default 5.4 at 1080 pixels high, one unit is 100 pixels.
	public sealed class Camera : Behaviour {
		/// <summary>
		/// Unity's default orthographic size is 5.
		/// </summary>
		public float orthographicSize = 5.4f;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main {
			get {
				foreach (Component c in Engine.components) {
					Camera cam = c as Camera;
					if (cam != null && cam.enabled && cam.tag == "MainCamera" && cam.gameObject.activeInHierarchy) {
						return cam;
					}
				}
				return null;
			}
		}

		Rect PixelRect() {
			return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
		}

		float UnitsPerPixel() {
			return 2 * orthographicSize / PixelRect().height;
		}

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Rect r = PixelRect();
			Vector3 c = transform.position;
			float k = UnitsPerPixel();
			return new Vector3(c.x + (p.x - r.center.x) * k, c.y + (p.y - r.center.y) * k, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			Rect r = PixelRect();
			Vector3 c = transform.position;
			float k = UnitsPerPixel();
			return new Vector3(r.center.x + (p.x - c.x) / k, r.center.y + (p.y - c.y) / k, p.z - c.z);
		}

		internal bool Sees(Vector3 p) {
			return PixelRect().Contains(WorldToScreenPoint(p));
		}
	}

	public class Collider2D : Behaviour {
	}

	public sealed class BoxCollider2D : Collider2D {
		public Vector2 size = Vector2.one;

		// World-space box, scaled by the object's lossy scale (rotation ignored).
		internal bool Contains(Vector2 p) {
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.position;
			float hx = Mathf.Abs(size.x * s.x) / 2, hy = Mathf.Abs(size.y * s.y) / 2;
			return p.x >= c.x - hx && p.x <= c.x + hx && p.y >= c.y - hy && p.y <= c.y + hy;
		}
	}

	public struct LayerMask {
		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public static class Physics2D {
		public static Collider2D OverlapPoint(Vector2 point) {
			// -1 takes every layer; Unity's default mask leaves out the Ignore Raycast layer.
			return OverlapPoint(point, -1, float.NegativeInfinity, float.PositiveInfinity);
		}

		// Active objects' enabled box colliders on the mask's layers with z in [minDepth, maxDepth];
		// the one with the lowest z when several contain the point.
		public static Collider2D OverlapPoint(Vector2 point, int layerMask, float minDepth, float maxDepth) {
			BoxCollider2D best = null;
			foreach (Component c in Engine.components) {
				BoxCollider2D box = c as BoxCollider2D;
				if (box == null || !box.enabled || !box.gameObject.activeInHierarchy || (layerMask & (1 << box.gameObject.layer)) == 0) {
					continue;
				}
				float z = box.transform.position.z;
				if (z >= minDepth && z <= maxDepth && box.Contains(point) && (best == null || z < best.transform.position.z)) {
					best = box;
				}
			}
			return best;
		}
	}

	public sealed class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
	}

	public sealed class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
		internal void Bounds(out Vector3 min, out Vector3 max) {
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.position;
			Vector3 h = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) / 2;
			min = c - h;
			max = c + h;
		}
	}

	// Moves rigidbodies and sends trigger and mouse messages; called by the frame loop.
	static class Physics {
		static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

		internal static void Reset() {
			touching.Clear();
		}

		static bool Live(Collider c) {
			return c && c.enabled && c.gameObject.activeInHierarchy;
		}

		internal static void Simulate(float dt) {
			List<BoxCollider> boxes = new List<BoxCollider>();
			foreach (Component c in Engine.components.ToArray()) {
				Rigidbody body = c as Rigidbody;
				if (body != null && body.gameObject.activeInHierarchy) {
					Transform t = body.transform;
					// Unlike Unity, there is no gravity, collision or angularVelocity: a body only
					// moves by velocity times the frame's dt.
					t.position = t.position + body.velocity * dt;
				}
				if (c is BoxCollider && Live((Collider)c)) {
					boxes.Add((BoxCollider)c);
				}
			}
			HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < boxes.Count; i++) {
				for (int j = i + 1; j < boxes.Count; j++) {
					BoxCollider a = boxes[i], b = boxes[j];
					if ((a.isTrigger || b.isTrigger) && (HasBody(a) || HasBody(b)) && Overlap(a, b)) {
						now.Add((a, b));
					}
				}
			}
			foreach ((BoxCollider a, BoxCollider b) in now) {
				if (!touching.Contains((a, b))) {
					Tell(a, b, "OnTriggerEnter");
				}
			}
			// Unity also sends OnTriggerStay while a pair keeps touching; this stub never does.
			foreach ((BoxCollider a, BoxCollider b) in touching) {
				if (!now.Contains((a, b)) && Live(a) && Live(b)) {
					Tell(a, b, "OnTriggerExit");
				}
			}
			touching = now;
		}

		static bool HasBody(Collider c) {
			for (Transform t = c.transform; t != null; t = t.parent) {
				if (t.gameObject.GetComponent<Rigidbody>() != null) {
					return true;
				}
			}
			return false;
		}

		static bool Overlap(BoxCollider a, BoxCollider b) {
			Vector3 amin, amax, bmin, bmax;
			a.Bounds(out amin, out amax);
			b.Bounds(out bmin, out bmax);
			return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
		}

		static void Tell(BoxCollider a, BoxCollider b, string message) {
			SendAll(a.gameObject, message, b);
			SendAll(b.gameObject, message, a);
		}

		static void SendAll(GameObject go, string message, object arg) {
			foreach (Component c in go.componentList.ToArray()) {
				MonoBehaviour m = c as MonoBehaviour;
				if (m != null && m.awoken && !m.destroyed) {
					Engine.Send(m, message, arg);
				}
			}
		}

		// OnMouseDown goes to the object whose collider is under the pointer, seen through
		// Camera.main: the 2D collider Physics2D.OverlapPoint finds, or a 3D box, the lowest z first.
		internal static void SendMouseDown() {
			Camera cam = Camera.main;
			if (cam == null) {
				return;
			}
			Vector3 p = cam.ScreenToWorldPoint(Input.mousePosition);
			GameObject hit = null;
			float hitZ = float.PositiveInfinity;
			Collider2D c2 = Physics2D.OverlapPoint(p);
			if (c2 != null) {
				hit = c2.gameObject;
				hitZ = c2.transform.position.z;
			}
			foreach (Component c in Engine.components) {
				BoxCollider box = c as BoxCollider;
				if (box != null && Live(box)) {
					Vector3 min, max;
					box.Bounds(out min, out max);
					if (p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && min.z < hitZ) {
						hit = box.gameObject;
						hitZ = min.z;
					}
				}
			}
			if (hit != null) {
				foreach (Component c in hit.componentList.ToArray()) {
					MonoBehaviour m = c as MonoBehaviour;
					if (m != null && m.live) {
						Engine.Send(m, "OnMouseDown");
					}
				}
			}
		}
	}
}
