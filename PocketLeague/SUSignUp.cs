using UnityEngine;

public class SUSignUp : MonoBehaviour 
{
	// the manager for this scene
	PLManager plManager;
	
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
				RegisterUser();
			}
		}
	}
	
	/// <summary>
	/// Combines the nickname from this screen with the email and password stored by SUNextButton.
	/// Registration goes ahead only when the agree checkbox is ticked.
	/// </summary>
	void RegisterUser()
	{
		GameObject SUNicknameGO = GameObject.FindGameObjectWithTag("SUNickname");
		string SUNicknameValue = SUNicknameGO.GetComponent<PLUITextField>().text;
		
		GameObject SUAgreeCheckboxGO = GameObject.FindGameObjectWithTag("SUAgreeCheckbox");
		bool isUserAgreed = SUAgreeCheckboxGO.GetComponent<PLUICheckbox>().isSelected;
		
		string email = PlayerPrefs.GetString("email");
		string password = SUNextButton.enteredPassword;
		
		if (isUserAgreed)
		{
			plManager.RegisterUser(email, password, SUNicknameValue);	
		}
		else
		{
			plManager.DisplayErrorScreen("Please agree to the terms and conditions", false);
		}
	}
}
