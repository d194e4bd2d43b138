using UnityEngine;

public class GUITextResize : MonoBehaviour {

	public float fontRatio = 14;
	
	public int fontSize;
	
	public float screenWidth = 1920;
	public float screenHeight = 1080;
	
	private float xScale;
	private float yScale;
	
	// Use this for initialization
	void Start () {
		
		xScale = Screen.width / screenWidth;
		yScale = Screen.height / screenHeight;
		
		GUIText text = GetComponent<GUIText>();
		// A GUIText left at the default size 0 takes fontRatio instead.
		float baseFontSize = text.fontSize > 0 ? text.fontSize : fontRatio;
		
		// The shorter screen side is divided by the authored size, plus 10, e.g. 1080 / 27 + 10 =
		// 50.
		fontSize = (int)(Mathf.Min(Screen.width, Screen.height)/baseFontSize + 10);
		text.fontSize = fontSize;
		
		// The offset scales per axis against the reference size.
		text.pixelOffset = new Vector2(text.pixelOffset.x * xScale, text.pixelOffset.y * yScale);
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
