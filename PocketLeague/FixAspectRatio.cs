using UnityEngine;

public class FixAspectRatio : MonoBehaviour
{
	void Start()
	{
		// set the desired aspect ratio (hard-coded for 16:9)
		float targetaspect = 16.0f / 9.0f;
		float windowaspect = (float)Screen.width / (float)Screen.height;
		// 4:3 gives 1.333/1.778 = 0.75, a letterbox of height 0.75 at y 0.125. Wider screens get a
		// pillarbox. Only Start applies it.
		float scaleheight = windowaspect / targetaspect;
		Camera camera = GetComponent<Camera>();
		
		Debug.Log("scale height: "+scaleheight);
		// if scaled height is less than current height, add letterbox
		if (scaleheight < 1.0f)  
		{  
			Rect rect = camera.rect;
			
			rect.width = 1.0f;
			rect.height = scaleheight;
			rect.x = 0;
			rect.y = (1.0f - scaleheight) / 2.0f;
			
			camera.rect = rect;
		}
		else // add pillarbox
		{
			float scalewidth = 1.0f / scaleheight;
			
			Rect rect = camera.rect;
			
			rect.width = scalewidth;
			rect.height = 1.0f;
			rect.x = (1.0f - scalewidth) / 2.0f;
			rect.y = 0;
			
			camera.rect = rect;
		}
	}
	
	
	void Update() {

	}
}
