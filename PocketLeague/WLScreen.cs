/*
 * Shows the result of a match between a host and a guest, once its public result field has been
 * set from outside. Start first caches PLManager, then swaps every "WLGem" sprite according to the
 * stored membership flag, and caches the two status sprite objects. On each GUI event, OnGUI draws
 * each side's score or "PENDING!", name, level, ranking and win count, plus the doubled gem value,
 * and sets each side's win/lose/draw sprite. Every label depends on the font size, alignment and
 * colour left on the shared skin label style by the lines before it.
 */
using UnityEngine;

public class WLScreen : MonoBehaviour {

	private PLManager plManager;

	private GameObject hostScoreGO;
	private GameObject hostNameGO;
	private GameObject hostLevelGO;
	private GameObject hostGemGO;
	private GameObject guestScoreGO;
	private GameObject guestNameGO;
	private GameObject guestLevelGO;
	private GameObject guestGemGO;
	private GameObject bidGO;
	private GameObject hostStatusGO;
	private GameObject guestStatusGO;

	public Sprite winSprite;
	public Sprite loseSprite;
	public Sprite drawSprite;

	/// <summary>
	/// While this is null, OnGUI draws nothing and the status sprites keep their current images.
	/// </summary>
	public PLGameDataObject.PLGameData result;
	public string gameType;
	public int reward;
	public GUISkin defaultGUISkin;

	// Use this for initialization
	void Start () 
	{
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager> ();
		
		// This must follow the plManager assignment, because the gem textures come from it.
		setGemSpritesForTag ("WLGem");

		hostStatusGO = GameObject.FindGameObjectWithTag ("WLHostStatus");
		guestStatusGO = GameObject.FindGameObjectWithTag ("WLGuestStatus");
	}

	void OnGUI(){

		// The label style belongs to this skin, so changes made below stay in effect into the next
		// call.
		GUI.skin = defaultGUISkin;
		GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize (14);

		if (result != null) {

			GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize (12);

			// A status other than WIN, LOSE or DRAW, such as PENDING, leaves the host sprite as it
			// was.
			if (result.host.status == "WIN"){
				hostStatusGO.GetComponent<SpriteRenderer>().sprite = winSprite;
			}else if (result.host.status == "LOSE"){
				hostStatusGO.GetComponent<SpriteRenderer>().sprite = loseSprite;
			}else if (result.host.status == "DRAW") {
				hostStatusGO.GetComponent<SpriteRenderer>().sprite = drawSprite;
			}
			
			// A pending side shows text in place of its score; otherwise a score of 40 is drawn as
			// "40 PTS".
			if(result.host.status == "PENDING"){
				GUI.Label (PLScreenFunctions.PLScreenHelper.PLRect (545, 220, 500, 150), "PENDING!");
			}else{
				GUI.Label (PLScreenFunctions.PLScreenHelper.PLRect (545, 220, 500, 150), result.host.score.ToString()+" PTS");
			}
			
			GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize (14);
			GUI.skin.label.alignment = TextAnchor.UpperCenter;
			GUI.Label (PLScreenFunctions.PLScreenHelper.PLRect (65, 523, 600, 86), result.host.name);
			GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize (18);
			// The level is followed by the ranking text, for example a level of 7 gives "LVL 7, "
			// plus the ranking.
			GUI.Label (PLScreenFunctions.PLScreenHelper.PLRect (65, 603, 600, 65), "LVL " + result.host.level.ToString() + ", " + result.host.ranking);
			GUI.skin.label.alignment = TextAnchor.UpperLeft;
			GUI.Label (PLScreenFunctions.PLScreenHelper.PLRect (296, 677, 500, 150), result.host.win.ToString());
			
			// The guest score is drawn right-aligned, mirroring the host score on the left.
			GUI.skin.label.alignment = TextAnchor.UpperRight;
			GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize (12);
			
			if (result.guest.status == "WIN"){
				guestStatusGO.GetComponent<SpriteRenderer>().sprite = winSprite;
			}else if (result.guest.status == "LOSE"){
				guestStatusGO.GetComponent<SpriteRenderer>().sprite = loseSprite;
			}else if (result.guest.status == "DRAW") {
				guestStatusGO.GetComponent<SpriteRenderer>().sprite = drawSprite;
			}
			
			if(result.guest.status == "PENDING"){
				GUI.Label (PLScreenFunctions.PLScreenHelper.PLRect (865, 417, 500, 150), "PENDING!");
			}else{
				GUI.Label (PLScreenFunctions.PLScreenHelper.PLRect (865, 417, 500, 150), result.guest.score.ToString()+" PTS");
			}
			
			GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize (14);
			GUI.skin.label.alignment = TextAnchor.UpperCenter;
			GUI.Label (PLScreenFunctions.PLScreenHelper.PLRect (1255, 523, 600, 86), result.guest.name);
			GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize (18);
			GUI.Label (PLScreenFunctions.PLScreenHelper.PLRect (1255, 603, 600, 65), "LVL " + result.guest.level.ToString() + ", " + result.guest.ranking);
			GUI.skin.label.alignment = TextAnchor.UpperLeft;
			GUI.Label (PLScreenFunctions.PLScreenHelper.PLRect (1485, 677, 500, 150), result.guest.win.ToString());
			
			//gems value
			GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize (14);
			GUI.skin.label.normal.textColor = Color.white;
			GUI.skin.label.alignment = TextAnchor.UpperCenter;
			// The shown value is twice the game's gems, so 15 gems display as "30".
			GUI.Label (PLScreenFunctions.PLScreenHelper.PLRect (696, 620, 600, 150), (result.game.gems*2).ToString());
			// Black and UpperLeft are restored so the next call starts from the usual label
			// settings.
			GUI.skin.label.normal.textColor = Color.black;
			GUI.skin.label.alignment = TextAnchor.UpperLeft;
		}

	}

	/// <summary>
	/// Each tagged object gets a new sprite cut from a PLManager texture, using the old sprite's
	/// rect. Sprite.Create takes a normalized pivot, so a 100 by 100 rect gets a pivot of (0.5,
	/// 0.5).
	/// </summary>
	private void setGemSpritesForTag(string tag)
	{
		GameObject[] GO = GameObject.FindGameObjectsWithTag (tag);
		
		for (int i = 0; i < GO.Length; i++) {
			SpriteRenderer SR = GO [i].GetComponent<SpriteRenderer> ();
			Rect texCoords = SR.sprite.rect;
			
			// bool.Parse accepts only "True" or "False" text, in any case, and throws on anything
			// else. The flag is read again for each object.
			bool isMember = bool.Parse(PlayerPrefs.GetString("_isMember"));
			Debug.Log("ismember: " + PlayerPrefs.GetString("_isMember"));
			
			// Non-members get the non-member gem texture and members get the grade 1 texture.
			if (!isMember) {
				SR.sprite = Sprite.Create (plManager.gemNonMemberTexture, texCoords, 
				                           new Vector2 (texCoords.width / 200f, 
				             texCoords.height / 200f));
			} else{
				SR.sprite = Sprite.Create (plManager.gemGrade1Texture, texCoords, 
				                           new Vector2 (texCoords.width / 200f, 
				             texCoords.height / 200f));
			}
		}
		
	}
}
