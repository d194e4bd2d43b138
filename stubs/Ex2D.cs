// Stand-in for the ex2D plug-in's sprite components: a tinted sprite and a sprite font's text.
using UnityEngine;

public class exSprite : MonoBehaviour {
	public Color color = new Color(1, 1, 1);
}

public class exSpriteFont : MonoBehaviour {
	public string text = string.Empty;
}
