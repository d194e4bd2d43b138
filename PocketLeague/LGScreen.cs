/*
 * Runs the login screen. Each activation clears the nickname and password fields and the
 * remember-me box. Every frame, it hides the menu and its open button, shows the advert, and sets
 * the sign-up button and banner for VIP or user login. OnGUI draws the three field captions.
 */
using UnityEngine;

public class LGScreen : MonoBehaviour {
	
	PLManager plManager;

	public Sprite userLoginSprite;
	public Sprite vipLoginSprite;

	public GUISkin defaultGUISkin;

	GameObject signUpButton; 
	GameObject banner;

	// Use this for initialization
	void Start () {

		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();

		signUpButton = GameObject.FindGameObjectWithTag("LGSignUpButton");
		banner = GameObject.FindGameObjectWithTag("LGBanner");
	}

	/// <summary>
	/// OnEnable fires on every activation, and before Start on the first one, so it looks up its
	/// objects by tag itself. Those objects must be active to be found.
	/// </summary>
	void OnEnable()
	{
		GameObject.FindGameObjectWithTag("UserIDTextField").GetComponent<PLUITextField>().text = string.Empty;
		GameObject.FindGameObjectWithTag("PasswordTextField").GetComponent<PLUIPasswordField>().text = string.Empty;
		GameObject.FindGameObjectWithTag("LGRememberMe").GetComponent<RememberMeCheckbox>().isRememberMe = false;
	}
	
	// Update is called once per frame
	void Update () {	

			plManager.openMenuButtonGO.SetActive(false);			
			plManager.menuGO.SetActive(false);
			plManager.advertGO.SetActive(true);

			// In any other game state, the sign-up button and banner keep their last setting.
			if (plManager.plGameState == PLManager.PLGameState.VIP_LOGIN)
			{			
				signUpButton.SetActive(false);
				banner.GetComponent<SpriteRenderer>().sprite = vipLoginSprite;

			} else
			if (plManager.plGameState == PLManager.PLGameState.USER_LOGIN)
			{
				signUpButton.SetActive(true);
				banner.GetComponent<SpriteRenderer>().sprite = userLoginSprite;
			} 	
	}

	void OnGUI() {

		GUI.skin = defaultGUISkin;
		GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(14);
		GUI.skin.label.normal.textColor =  Color.black;

		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRect(310, 256, 500, 100), "Nickname:");
		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRect(270, 438, 1030, 150), "Password:");
		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRect(710, 626, 500, 100), "Remember Me");
	}
}
