/*
 * On a mouse press over its collider, reads the nickname, password and remember-me box from
 * objects found by tag. It then calls PLManager.LoginUser, with the VIP flag set when the game is
 * in the VIP login state.
 */
using UnityEngine;

public class LoginButton : MonoBehaviour {

	PLManager plManager;

	void Start () {
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
	}
	
	void Update () {
	
		if (Input.GetMouseButtonDown(0) )
		{		
			// We need to actually hit an object
			Vector3 worldPoint = plManager.plCamera.ScreenToWorldPoint(Input.mousePosition);
			Vector2 touchPos = new Vector2(worldPoint.x,worldPoint.y);
			
			// We need to hit THIS object
			if (this.collider2D == Physics2D.OverlapPoint(touchPos) )
			{
				LoginUser();	
			}		
		}
	}

	void LoginUser()
	{
		GameObject userNameTextField = GameObject.FindGameObjectWithTag("UserIDTextField");
		GameObject passwordTextField = GameObject.FindGameObjectWithTag("PasswordTextField");
		
		string name = userNameTextField.GetComponent<PLUITextField>().text;	
		string pass = passwordTextField.GetComponent<PLUIPasswordField>().text;
	
		GameObject rememberMeGO = GameObject.FindGameObjectWithTag("LGRememberMe");
		bool isRememberMe = rememberMeGO.GetComponent<RememberMeCheckbox>().isRememberMe;
		// Only a checked box writes the preference; an unchecked box leaves any stored value
		// unchanged.
		if (isRememberMe)
		{
			PlayerPrefs.SetString("isRememberMe", "true");
		}

		bool vipEnabled = false;
		string world = plManager.gameWorld;
		
		if (plManager.plGameState == PLManager.PLGameState.VIP_LOGIN)
		{
			world += "-M";
			vipEnabled = true;

		}

		// The last two arguments are always 0 and an empty string here.
		plManager.LoginUser(name, pass, vipEnabled, 0, string.Empty);
		
	}

}
