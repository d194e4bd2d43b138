using UnityEngine;

/// <summary>
/// First sign-up step. It reads the email confirmation and both password fields, and moves on only
/// when they agree.
/// </summary>
public class SUNextButton : MonoBehaviour 
{
	// the manager for this scene
	PLManager plManager;
	
	// password entered on this screen, kept in memory until sign up completes
	internal static string enteredPassword = string.Empty;
	
	// Use this for initialization
	void Start () 
	{
    	plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetMouseButtonDown(0))
		{
			// convert from mouse point to world position
			Vector3 mouseWorldPos = plManager.plCamera.ScreenToWorldPoint(Input.mousePosition);
		
			// create a world rect for mouse point
			Vector2 mouse = new Vector2(mouseWorldPos.x, mouseWorldPos.y);
		
			// test if button clicked
			if (this.collider2D == Physics2D.OverlapPoint(mouse))
			{
				GameObject SUEmailConfirmGO = GameObject.FindGameObjectWithTag("SUEmailConfirm");
				GameObject SUPasswordGO = GameObject.FindGameObjectWithTag("SUPassword");
				GameObject SUPasswordConfirmGO = GameObject.FindGameObjectWithTag("SUPasswordConfirm");
				
				string curEmailConfirmValue = SUEmailConfirmGO.GetComponent<PLUITextField>().text;
				string curPasswordValue = SUPasswordGO.GetComponent<PLUIPasswordField>().text;
				string curPasswordConfirmValue = SUPasswordConfirmGO.GetComponent<PLUIPasswordField>().text;
				
				// Both values are stored before validation, so even a rejected attempt overwrites
				// what SUSignUp later reads.
				PlayerPrefs.SetString("email", curEmailConfirmValue);
				enteredPassword = curPasswordValue;
				
				// Both password fields must be equal and neither the password nor the email may be
				// empty; only the email confirmation field is checked.
				if (curPasswordValue == curPasswordConfirmValue && curPasswordValue != string.Empty && curEmailConfirmValue != string.Empty)
				{
					plManager.ShowScreen("Sign Up Screen 2");
				}
				else
				{
					plManager.DisplayErrorScreen("Please ensure that your email and password matches", false);
				}
			}
		}
	}
}
