// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUISkin, GUIStyle, Event). The engine is
// not rebuilt: this is a plain stand-in that lets the game's OnGUI code run. Nothing is drawn; each
// frame's labels, buttons, fields, textures and windows are recorded with their screen rects (top
// left origin) so the host can print the screen. A mouse-down this frame is the click: the first
// button or field containing it takes it.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Positions become screen rects through an offset and a clip rect that Window and
	/// BeginScrollView push and their ends pop. A text field is keyed by its owner's id and its
	/// control count in that OnGUI call. It gains focus from the click and takes all text typed
	/// this frame. A click that no field takes clears focus at the frame's end.
	/// </summary>
	public enum EventType { Repaint = 7 }

	public sealed class Event {
		static readonly Event repaint = new Event();

		public EventType type = EventType.Repaint;

		// OnGUI is called once a frame, for Repaint.
		public static Event current { get { return repaint; } }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	[Serializable]
	public class GUIStyleState {
		public Color textColor = Color.black;
		public Texture2D background;
	}

	[Serializable]
	public class GUIStyle {
		public string name = string.Empty;
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
		public TextAnchor alignment;
		public Vector2 contentOffset;

		public GUIStyle() {
		}

		public GUIStyle(string name, TextAnchor alignment) {
			this.name = name;
			this.alignment = alignment;
		}
	}

	public sealed class GUISkin : Object {
		public GUIStyle label = new GUIStyle("label", TextAnchor.UpperLeft);
		public GUIStyle button = new GUIStyle("button", TextAnchor.MiddleCenter);
		public GUIStyle textField = new GUIStyle("textfield", TextAnchor.UpperLeft);
	}

	public static class GUI {
		public delegate void WindowFunction(int id);

		internal static List<GUIEntry> lastFrame = new List<GUIEntry>();
		internal static MonoBehaviour owner;
		internal static int ownerControl;
		static List<GUIEntry> entries = new List<GUIEntry>();
		static GUISkin assigned;
		static GUISkin fallback;
		static Stack<Vector2> offsets = new Stack<Vector2>();
		static Stack<Rect?> clips = new Stack<Rect?>();
		static Vector2 offset;
		static Rect? clip;
		static Vector2? click;
		static bool clickTaken;
		static bool focusTaken;
		static string focusKey;
		static string focusName = string.Empty;
		static string nextName;

		public static GUISkin skin {
			get {
				if (assigned) {
					return assigned;
				}
				if (fallback == null) {
					fallback = new GUISkin();
					fallback.name = "Default";
				}
				return fallback;
			}
			set { assigned = value; }
		}

		internal static void Reset() {
			lastFrame = new List<GUIEntry>();
			entries = new List<GUIEntry>();
			assigned = null;
			fallback = null;
			focusKey = null;
			focusName = string.Empty;
			nextName = null;
			owner = null;
		}

		internal static void BeginFrame() {
			entries = new List<GUIEntry>();
			click = Input.GetMouseButtonDown(0) ? new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) : (Vector2?)null;
			clickTaken = false;
			focusTaken = false;
		}

		// Unity starts every OnGUI call with the default skin and no offsets.
		internal static void BeginOwner(MonoBehaviour m) {
			owner = m;
			ownerControl = 0;
			assigned = null;
			offsets.Clear();
			clips.Clear();
			offset = Vector2.zero;
			clip = null;
			nextName = null;
		}

		internal static void EndFrame() {
			if (click.HasValue && !focusTaken) {
				focusKey = null;
				focusName = string.Empty;
			}
			lastFrame = entries;
			owner = null;
		}

		static Rect ToScreen(Rect r) {
			return new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);
		}

		static bool Visible(Rect s) {
			return !clip.HasValue || (s.xMax > clip.Value.x && s.x < clip.Value.xMax && s.yMax > clip.Value.y && s.y < clip.Value.yMax);
		}

		static Rect Record(string kind, Rect position, string text) {
			Rect s = ToScreen(position);
			nextName = null;
			if (Visible(s)) {
				entries.Add(new GUIEntry { Kind = kind, ScreenRect = s, Text = text ?? string.Empty, Owner = owner });
			}
			return s;
		}

		// True when this frame's click is inside the (clipped) rect and no control took it before.
		static bool TakeClick(Rect s) {
			if (!click.HasValue || clickTaken || !s.Contains(click.Value) || (clip.HasValue && !clip.Value.Contains(click.Value))) {
				return false;
			}
			clickTaken = true;
			return true;
		}

		public static void Label(Rect position, string text) {
			Record("Label", position, text);
		}

		public static void Label(Rect position, string text, GUIStyle style) {
			Record("Label", position, text);
		}

		/// <summary>
		/// Unity's GUI.Button returns true when the mouse is released over it; this one returns
		/// true in the frame of the mouse-down.
		/// </summary>
		public static bool Button(Rect position, string text) {
			ownerControl++;
			return TakeClick(Record("Button", position, text));
		}

		public static bool Button(Rect position, string text, GUIStyle style) {
			return Button(position, text);
		}

		public static void DrawTexture(Rect position, Texture image) {
			Record("Texture", position, image ? image.name : string.Empty);
		}

		public static string TextField(Rect position, string text) {
			return Field("TextField", position, text, (char)0);
		}

		public static string PasswordField(Rect position, string password, char maskChar) {
			return Field("PasswordField", position, password, maskChar);
		}

		static string Field(string kind, Rect position, string text, char mask) {
			text = text ?? string.Empty;
			string key = (owner == null ? 0 : owner.id) + ":" + (++ownerControl);
			string name = nextName ?? string.Empty;
			Rect s = ToScreen(position);
			if (TakeClick(s)) {
				focusKey = key;
				focusName = name;
				focusTaken = true;
			}
			if (focusKey == key && Input.typed.Length > 0) {
				foreach (char ch in Input.typed) {
					if (ch == '\b') {
						text = text.Length > 0 ? text.Substring(0, text.Length - 1) : text;
					} else if (ch != '\n' && ch != '\r') {
						text += ch;
					}
				}
				Input.typed = string.Empty;
			}
			Record(kind, position, mask == 0 ? text : new string(mask, text.Length));
			return text;
		}

		// The window's function draws relative to the window's position; unclaimed clicks inside it
		// stop there.
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) {
			Rect s = Record("Window", clientRect, text);
			Push(s.position, s);
			try {
				func(id);
			} finally {
				Pop();
			}
			TakeClick(s);
			// Unity returns the window's rect after any drag; nothing is dragged here, so
			// clientRect comes back unchanged.
			return clientRect;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) {
			return BeginScrollView(position, scrollPosition, viewRect, false, false);
		}

		// Content is offset by the clip rect's position minus the scroll position and clipped to it.
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) {
			scrollPosition.x = Mathf.Max(0, Mathf.Min(scrollPosition.x, viewRect.width - position.width));
			scrollPosition.y = Mathf.Max(0, Mathf.Min(scrollPosition.y, viewRect.height - position.height));
			Rect s = ToScreen(position);
			Push(s.position - scrollPosition, s);
			return scrollPosition;
		}

		public static void EndScrollView() {
			Pop();
		}

		static void Push(Vector2 newOffset, Rect area) {
			offsets.Push(offset);
			clips.Push(clip);
			offset = newOffset;
			if (clip.HasValue) {
				Rect c = clip.Value;
				float x = Mathf.Max(c.x, area.x), y = Mathf.Max(c.y, area.y);
				area = new Rect(x, y, Mathf.Max(0, Mathf.Min(c.xMax, area.xMax) - x), Mathf.Max(0, Mathf.Min(c.yMax, area.yMax) - y));
			}
			clip = area;
		}

		static void Pop() {
			if (offsets.Count > 0) {
				offset = offsets.Pop();
				clip = clips.Pop();
			}
		}

		public static void SetNextControlName(string name) {
			nextName = name;
		}

		public static string GetNameOfFocusedControl() {
			return focusKey == null ? string.Empty : focusName;
		}
	}
}
