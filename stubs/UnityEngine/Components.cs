// Stand-in for the Unity engine's drawing, sound and animation components and assets (Renderer,
// SpriteRenderer, Sprite, Texture2D, Animator, AudioSource, AudioClip, GUIText). The engine is not
// rebuilt: these are plain stand-ins that keep the values the scripts set (sound is not played).

namespace UnityEngine {
	public class Texture : Object {
		public int width;
		public int height;
	}

	public sealed class Texture2D : Texture {
		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	public sealed class Sprite : Object {
		public Rect rect { get; private set; }
		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) {
			return Create(texture, rect, pivot, 100);
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) {
			Sprite s = new Sprite();
			s.rect = rect;
			s.texture = texture;
			s.name = texture == null ? "Sprite" : texture.name;
			return s;
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public sealed class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public sealed class Animator : Behaviour {
		public string lastTrigger;

		public void SetTrigger(string name) {
			lastTrigger = name;
		}
	}

	public sealed class AudioClip : Object {
	}

	public sealed class AudioSource : Behaviour {
		public void PlayOneShot(AudioClip clip) {
		}
	}

	public sealed class GUIText : Behaviour {
		public string text = string.Empty;
		public int fontSize;
		public Vector2 pixelOffset;
	}
}
