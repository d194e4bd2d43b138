using UnityEngine;

public class SUScreen2 : MonoBehaviour 
{
    public GUISkin defaultGUISkin;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	/// <summary>
	/// Draws only the agreement caption. The font size is set on each pass because it is written
	/// into the shared skin.
	/// </summary>
	void OnGUI()
	{
		GUI.skin = defaultGUISkin;
        GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(14);
		
		// Label: Yes, I agree[715, 80]
		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRect(645, 710, 500, 100), "Yes, I agree");
	}
}
