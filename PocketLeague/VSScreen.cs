using UnityEngine;
using PLGameDataObject;
using PLHistoryDataObject;
using PLPlayerDataObject;
using PLChallengeGameDataObject;
using PLScreenFunctions;

/// <summary>
/// Versus and results screen driven by gameType. Update rebuilds button visibility, sprites and
/// label strings every frame from the data field for that mode, and OnGUI draws them. A gameType
/// that matches no branch keeps the previous frame's state.
/// </summary>
public class VSScreen : MonoBehaviour
{
	GameObject vsStartButtonGO;
	GameObject vsDeclineButtonGO;
	GameObject vsAddGemButtonGO;
	GameObject vsMinusGemButtonGO;
	GameObject vsBackButtonGO;
	GameObject vsCloseButtonGO;
	
	GameObject vsHostStatusGO;
	GameObject vsGuestStatusGO;
	GameObject vsAddDeleteFriendGO;
	GameObject vsGuestAvatarGO;
	GameObject vsGuestAvatarPlaceholderGO;
	GameObject vsGuestGemGO;
	GameObject vsScoreGO;
	GameObject vsVersusGO;
	GameObject vsPositionGO;
	GameObject vsChallengeStatusGO;
	GameObject vsBannerGO;

	public Sprite winSprite;
	public Sprite loseSprite;
	public Sprite drawSprite;
	public Sprite pendingSprite;
	public Sprite completedSprite;
	public Sprite addFriendSprite;
	public Sprite deleteFriendSprite;
	public Sprite versusBannerSprite;
	public Sprite resultsBannerSprite;
	public Sprite groupChallengeResultsBannerSprite;

	Texture2D gemTexture;
	
	PLManager plManager;
	
	public PLGameData game;
	public PLHistoryData history;
	public PLPlayerData player;
	public PLChallengeGameData challengeGame;
	public PLChallengeGameData.Player challengeGamePlayer;
	
	public string gameType; 
	PLPlayerData currentUser;
	public int currentOpponentID;
	public bool currentOpponentIsFriend;
	public int bid;
	public GUISkin defaultGUISkin;


	string leftScore = string.Empty;
	string leftName = string.Empty;
	string leftLevel = string.Empty;
	string leftGemCount = string.Empty;
	string rightScore = string.Empty;
	string rightName = string.Empty;
	string rightLevel = string.Empty;
	string rightGemCount = string.Empty;

	void Start () 
	{	
		// FindGameObjectWithTag returns only active objects, so every tagged object must be active
		// when Start runs. The cached references stay valid after a later SetActive(false).
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
		
		vsStartButtonGO = GameObject.FindGameObjectWithTag("VSStartButton");
		vsDeclineButtonGO = GameObject.FindGameObjectWithTag("VSDeclineButton");
		
		vsAddGemButtonGO = GameObject.FindGameObjectWithTag("VSAddGemButton");
		vsMinusGemButtonGO = GameObject.FindGameObjectWithTag("VSMinusGemButton");
		
		vsHostStatusGO = GameObject.FindGameObjectWithTag("VSHostStatus");
		vsGuestStatusGO = GameObject.FindGameObjectWithTag("VSGuestStatus");
		vsAddDeleteFriendGO = GameObject.FindGameObjectWithTag("VSAddDeleteFriend");
		vsBackButtonGO = GameObject.FindGameObjectWithTag("VSBackButton");
		vsCloseButtonGO = GameObject.FindGameObjectWithTag("VSCloseButton");
		
		vsGuestAvatarGO = GameObject.FindGameObjectWithTag("VSGuestAvatar");
		vsGuestAvatarPlaceholderGO = GameObject.FindGameObjectWithTag("VSGuestAvatarPlaceholder");
		vsGuestGemGO = GameObject.FindGameObjectWithTag("VSGuestGem");
		vsScoreGO = GameObject.FindGameObjectWithTag("VSScore");
		vsVersusGO = GameObject.FindGameObjectWithTag("VSVersus");
		vsPositionGO = GameObject.FindGameObjectWithTag("VSPosition");
		vsChallengeStatusGO = GameObject.FindGameObjectWithTag("VSChallengeStatus");

		vsBannerGO = GameObject.FindGameObjectWithTag("VSBanner");
		bid = plManager.gemMinimum;
	}

	/// <summary>
	/// On the first enable this runs before Start, while plManager is still null, so Start sets the
	/// bid then. Each later re-enable resets the stake to the minimum and shows again what the
	/// group-challenge modes hide.
	/// </summary>
	void OnEnable()
	{
		if (plManager != null)
		{
			bid = plManager.gemMinimum;
			vsGuestGemGO.SetActive(true);
			vsVersusGO.SetActive(true);
			vsAddDeleteFriendGO.SetActive(true);
			vsHostStatusGO.SetActive(true);
			vsGuestStatusGO.SetActive(true);
		}
	}

	/// <summary>
	/// Rebuilds each tagged gem sprite from the membership texture, keeping its current sprite
	/// rect. FindGameObjectsWithTag skips inactive objects, so hidden gems keep their old sprite.
	/// </summary>
	public void setGemSpritesForTag(string tag)
	{
		GameObject[] gemGOs = GameObject.FindGameObjectsWithTag(tag);
		for (int i = 0; i < gemGOs.Length; i++)
		{
			SpriteRenderer gemSR = gemGOs[i].GetComponent<SpriteRenderer>();
			Rect rect = gemSR.sprite.rect;
			// bool.Parse throws unless the stored string is "true" or "false" in any case, so
			// "_isMember" must be written before this screen is shown.
			bool isMember = bool.Parse(PlayerPrefs.GetString("_isMember"));
			// A new sprite is made only when the texture changes, not on every frame.
			if (!isMember && gemSR.sprite.texture != plManager.gemNonMemberTexture)
			{
				// Sprite.Create takes a pivot normalised to the rect. A rect 100 pixels wide gives
				// 0.5, the centre, and one 200 pixels wide gives 1, the right edge.
				gemSR.sprite = Sprite.Create(plManager.gemNonMemberTexture, rect, new Vector2(rect.width/200f, rect.height/200f));
			}
			else if (isMember && gemSR.sprite.texture != plManager.gemGrade1Texture)
			{	
				gemSR.sprite = Sprite.Create(plManager.gemGrade1Texture, rect, new Vector2(rect.width/200f, rect.height/200f));
			}	
		}
	}

	public void setAddDeleteFriendSprite(bool isFriend)
	{
		SpriteRenderer sr = vsAddDeleteFriendGO.GetComponent<SpriteRenderer>();
		if (isFriend)
		{
			sr.sprite = deleteFriendSprite;
		}
		else {
			sr.sprite = addFriendSprite;
		}
	}

	/// <summary>
	/// Each branch reads one source. Tournament needs game.guest, Incoming and WinLose need game,
	/// HistoryPVP and both group-challenge modes need history, Leaderboard, Friends and
	/// SearchFriends need player, and GroupChallengePlayer needs challengeGamePlayer.
	/// </summary>
	void Update () 
	{	
		currentUser = PLPlayerDataHelper.CurrentUser();

		// This branch never writes bid, so changes from the add and minus buttons persist. The
		// Leaderboard and GroupChallengePlayer branches behave the same way.
		if (gameType == "Tournament")
		{
			// Incoming moves the start button to x 0, so every branch that shows it must set its
			// position again.
			vsStartButtonGO.transform.position = new Vector3(6f, -2.9f, 0);
			vsStartButtonGO.SetActive(true);
			vsDeclineButtonGO.SetActive(false);
			
			vsAddGemButtonGO.SetActive(true);
			vsMinusGemButtonGO.SetActive(true);
			vsBackButtonGO.SetActive(true);
			vsCloseButtonGO.SetActive(false);
			
			vsScoreGO.SetActive(false);
			vsPositionGO.SetActive(false);
			vsChallengeStatusGO.SetActive(false);
			
			vsGuestAvatarGO.SetActive(true);
			vsGuestAvatarPlaceholderGO.SetActive(true);

			vsBannerGO.GetComponent<SpriteRenderer>().sprite = versusBannerSprite;

			currentOpponentID = game.guest.id;
			currentOpponentIsFriend = game.guest.isFriend;

			/* VERSUS SCREEN DATA*/
			vsHostStatusGO.GetComponent<SpriteRenderer>().sprite = null;
			leftScore = "PENDING!";
			leftName = currentUser.name;
			leftLevel = "LVL " + currentUser.level.ToString() + ", " + currentUser.ranking;
			leftGemCount = currentUser.gemCount.ToString();
			
			vsGuestStatusGO.GetComponent<SpriteRenderer>().sprite = null;
			rightScore = "PENDING!";
			rightName = game.guest.name;
			rightLevel = "LVL " + game.guest.level.ToString() + ", " + game.guest.ranking;
			rightGemCount = game.guest.gemCount.ToString();
		}
		else if (gameType == "Incoming")
		{
			vsStartButtonGO.transform.position = new Vector3(0, -2.9f, 0);
			vsStartButtonGO.SetActive(true);
			vsDeclineButtonGO.SetActive(true);
		
			vsAddGemButtonGO.SetActive(false);
			vsMinusGemButtonGO.SetActive(false);
			vsBackButtonGO.SetActive(true);
			vsCloseButtonGO.SetActive(false);
			
			vsScoreGO.SetActive(false);
			vsPositionGO.SetActive(false);
			vsChallengeStatusGO.SetActive(false);
			
			vsGuestAvatarGO.SetActive(true);
			vsGuestAvatarPlaceholderGO.SetActive(true);
			
			vsBannerGO.GetComponent<SpriteRenderer>().sprite = versusBannerSprite;

			// For an incoming game the opponent is the host. The host's score is shown while the
			// current user's side reads PENDING!.
			currentOpponentID = game.host.id;
			currentOpponentIsFriend = game.host.isFriend;

			/* VERSUS SCREEN DATA*/
			vsHostStatusGO.GetComponent<SpriteRenderer>().sprite = null;
			leftScore = "PENDING!";
			leftName = currentUser.name;
			leftLevel = "LVL " + currentUser.level.ToString() + ", " + currentUser.ranking;
			leftGemCount = currentUser.gemCount.ToString();
			
			vsGuestStatusGO.GetComponent<SpriteRenderer>().sprite = null;
			rightScore = game.host.score.ToString() + " PTS";
			rightName = game.host.name;
			rightLevel = "LVL " + game.host.level.ToString() + ", " + game.host.ranking;
			rightGemCount = game.host.gemCount.ToString();

			// The stake is reapplied from the game every frame, and the stake buttons are hidden
			// so it cannot be changed.
			bid = game.game.gems;
		}
		else if (gameType == "HistoryPVP" || gameType == "HistoryGroupChallenge")
		{
			vsStartButtonGO.SetActive(false);
			vsDeclineButtonGO.SetActive(false);
			vsAddGemButtonGO.SetActive(false);
			vsMinusGemButtonGO.SetActive(false);
			vsBackButtonGO.SetActive(true);
			vsCloseButtonGO.SetActive(false);
			vsScoreGO.SetActive(false);
			vsPositionGO.SetActive(false);
			vsChallengeStatusGO.SetActive(false);
			
			if (gameType == "HistoryPVP")
			{
				vsGuestAvatarGO.SetActive(true);
				vsGuestAvatarPlaceholderGO.SetActive(true);
				// Host and guest are swapped where needed so the current user is always on the
				// left. The current user must be the host or the guest, otherwise this new
				// object's host and guest stay unassigned.
				PLHistoryData mirroredHistory = new PLHistoryData();
				
				vsBannerGO.GetComponent<SpriteRenderer>().sprite = resultsBannerSprite;
				
				/* THIS IS A WORKAROUND METHOD FOR PLAYER-CENTRIC TOURNAMENT RESULTS SCREEN */
				if (history.host.id == currentUser.id) 
				{
					// This is the same object as history, not a copy. The swap below fills the new
					// object instead, so history itself is never reordered.
					mirroredHistory = history;
				}
				/* For Player-Centric Results Screen */
				else if (history.guest.id == currentUser.id) 
				{
					mirroredHistory.game = history.game;
					mirroredHistory.host = history.guest;
					mirroredHistory.guest = history.host;
				}
				currentOpponentID = mirroredHistory.guest.id;
				currentOpponentIsFriend = mirroredHistory.guest.isFriend;

				/* VERSUS SCREEN DATA*/
				//left
				if (mirroredHistory.host.status == "WIN") 
				{
					vsHostStatusGO.GetComponent<SpriteRenderer>().sprite = winSprite;
				}
				else if (mirroredHistory.host.status == "LOSE") 
				{
					vsHostStatusGO.GetComponent<SpriteRenderer>().sprite = loseSprite;
				}
				else if (mirroredHistory.host.status == "DRAW") 
				{
					vsHostStatusGO.GetComponent<SpriteRenderer>().sprite = drawSprite;
				}
				
				if (mirroredHistory.host.status == "PENDING")
				{
					leftScore = "PENDING!";
					vsHostStatusGO.GetComponent<SpriteRenderer>().sprite = null;
				}
				else
				{
					leftScore = mirroredHistory.host.score.ToString() + " PTS";
				}
				
				leftName = mirroredHistory.host.name;
				leftLevel = "LVL " + mirroredHistory.host.level.ToString() + ", " + mirroredHistory.host.ranking;
				// Result modes show the win field here, not the player's gem total.
				leftGemCount = mirroredHistory.host.win.ToString();
				
				//right
				if (mirroredHistory.guest.status == "WIN") 
				{
					vsGuestStatusGO.GetComponent<SpriteRenderer>().sprite = winSprite;
				}
				else if (mirroredHistory.guest.status == "LOSE")
				{
					vsGuestStatusGO.GetComponent<SpriteRenderer>().sprite = loseSprite;
				}
				else if (mirroredHistory.guest.status == "DRAW") 
				{
					vsGuestStatusGO.GetComponent<SpriteRenderer>().sprite = drawSprite;
				}
				
				if (mirroredHistory.guest.status == "PENDING")
				{
					rightScore = "PENDING!";
					vsGuestStatusGO.GetComponent<SpriteRenderer>().sprite = null;
				}
				else
				{
					rightScore = mirroredHistory.guest.score.ToString() + " PTS";
				}
				
				rightName = mirroredHistory.guest.name;
				rightLevel = "LVL " + mirroredHistory.guest.level.ToString() + ", " + mirroredHistory.guest.ranking;
				rightGemCount = mirroredHistory.guest.win.ToString();
				bid = mirroredHistory.game.gems;
			}
			else if (gameType == "HistoryGroupChallenge")
			{
				vsBannerGO.GetComponent<SpriteRenderer>().sprite = groupChallengeResultsBannerSprite;

				/* VERSUS SCREEN DATA*/
				leftName = currentUser.name;
				leftLevel = "LVL " + currentUser.level.ToString() + ", " + currentUser.ranking;
				leftGemCount = history.me.gemCount.ToString();
				
				rightScore = history.me.score.ToString() + " PTS";
				rightName = history.me.name;
				rightLevel = "LVL " + history.me.level.ToString() + ", " + history.me.ranking;
				rightGemCount = history.me.win.ToString();
				
				vsGuestAvatarGO.SetActive(false);
				vsGuestAvatarPlaceholderGO.SetActive(false);
				vsGuestGemGO.SetActive(false);
				vsPositionGO.SetActive(true);
				vsVersusGO.SetActive(false);
				vsScoreGO.SetActive(true);
				vsAddDeleteFriendGO.SetActive(false);
				
				vsChallengeStatusGO.SetActive(true);
				// Only COMPLETED with position 1 counts as a win. Any status other than PENDING or
				// COMPLETED leaves the previous sprite.
				if (history.game.status == "PENDING") 
				{
					vsChallengeStatusGO.GetComponent<SpriteRenderer>().sprite = pendingSprite;
				}
				else if (history.game.status == "COMPLETED") 
				{
					if (history.me.pos == 1) 
					{
						vsChallengeStatusGO.GetComponent<SpriteRenderer>().sprite = winSprite;
					}
					else 
					{
						vsChallengeStatusGO.GetComponent<SpriteRenderer>().sprite = loseSprite;
					}
				}
				bid = history.game.gems;
			}
		}
		else if (gameType == "Leaderboard" || gameType == "Friends" || gameType == "SearchFriends")
		{
			vsStartButtonGO.transform.position = new Vector3(6f, -2.9f, 0);
			vsStartButtonGO.SetActive(true);
			vsDeclineButtonGO.SetActive(false);
			
			vsAddGemButtonGO.SetActive(true);
			vsMinusGemButtonGO.SetActive(true);
			vsBackButtonGO.SetActive(true);
			vsCloseButtonGO.SetActive(false);
			
			vsScoreGO.SetActive(false);
			vsPositionGO.SetActive(false);
			vsChallengeStatusGO.SetActive(false);
			
			vsGuestAvatarGO.SetActive(true);
			vsGuestAvatarPlaceholderGO.SetActive(true);
			
			vsBannerGO.GetComponent<SpriteRenderer>().sprite = versusBannerSprite;

			currentOpponentID = player.id;
			currentOpponentIsFriend = player.isFriend;
			
			/* VERSUS SCREEN DATA*/
			vsHostStatusGO.GetComponent<SpriteRenderer>().sprite = null;
			leftScore = "PENDING!";
			leftName = currentUser.name;
			leftLevel = "LVL " + currentUser.level.ToString() + ", " + currentUser.ranking;
			leftGemCount = currentUser.gemCount.ToString();
			
			vsGuestStatusGO.GetComponent<SpriteRenderer>().sprite = null;
			rightScore = "PENDING!";
			rightName = player.name;
			rightLevel = "LVL " + player.level.ToString() + ", " + player.ranking;
			rightGemCount = player.gemCount.ToString();
		}
		else if (gameType == "GroupChallengePlayer")
		{
			vsStartButtonGO.transform.position = new Vector3(6f, -2.9f, 0);
			vsStartButtonGO.SetActive(true);
			vsDeclineButtonGO.SetActive(false);
			
			vsAddGemButtonGO.SetActive(true);
			vsMinusGemButtonGO.SetActive(true);
			vsBackButtonGO.SetActive(true);
			vsCloseButtonGO.SetActive(false);
			
			vsScoreGO.SetActive(false);
			vsPositionGO.SetActive(false);
			vsChallengeStatusGO.SetActive(false);
			
			vsGuestAvatarGO.SetActive(true);
			vsGuestAvatarPlaceholderGO.SetActive(true);
			
			vsBannerGO.GetComponent<SpriteRenderer>().sprite = versusBannerSprite;

			currentOpponentID = challengeGamePlayer.id;
			currentOpponentIsFriend = challengeGamePlayer.isFriend;
			
			/* VERSUS SCREEN DATA*/
			vsHostStatusGO.GetComponent<SpriteRenderer>().sprite = null;
			leftScore = "PENDING!";
			leftName = currentUser.name;
			leftLevel = "LVL " + currentUser.level.ToString() + ", " + currentUser.ranking;
			leftGemCount = currentUser.gemCount.ToString();
			
			vsGuestStatusGO.GetComponent<SpriteRenderer>().sprite = null;
			rightScore = "PENDING!";
			rightName = challengeGamePlayer.name;
			rightLevel = "LVL " + challengeGamePlayer.level.ToString() + ", " + challengeGamePlayer.ranking;
			rightGemCount = challengeGamePlayer.gemCount.ToString();
		}
		else if (gameType == "WinLose")
		{
			vsStartButtonGO.SetActive(false);
			vsDeclineButtonGO.SetActive(false);
			vsAddGemButtonGO.SetActive(false);
			vsMinusGemButtonGO.SetActive(false);
			vsBackButtonGO.SetActive(false);
			vsCloseButtonGO.SetActive(true);
			// The menu and its open button are hidden here, and nothing in this class shows them
			// again.
			plManager.menuGO.SetActive(false);
			plManager.openMenuButtonGO.SetActive(false);
			vsScoreGO.SetActive(false);
			vsPositionGO.SetActive(false);
			vsChallengeStatusGO.SetActive(false);
			
			vsGuestAvatarGO.SetActive(true);
			vsGuestAvatarPlaceholderGO.SetActive(true);

			vsBannerGO.GetComponent<SpriteRenderer>().sprite = resultsBannerSprite;

			// Same mirroring as HistoryPVP. When the current user is the guest, a new object holds
			// the swapped pair, so game itself is left untouched.
			PLGameData mirroredGame = new PLGameData();
			if (game.host.id == currentUser.id) 
			{
				mirroredGame = game;
			}
			else if (game.guest.id == currentUser.id)
			{
				/* For Player-Centric Room Games Results */
				mirroredGame.game = game.game;
				mirroredGame.host = game.guest;
				mirroredGame.guest = game.host;
			}
			currentOpponentID = mirroredGame.guest.id;
			currentOpponentIsFriend = mirroredGame.guest.isFriend;		
			
			/* VERSUS SCREEN DATA*/
			//left
			if (mirroredGame.host.status == "WIN") 
			{
				vsHostStatusGO.GetComponent<SpriteRenderer>().sprite = winSprite;
			}
			else if (mirroredGame.host.status == "LOSE") 
			{
				vsHostStatusGO.GetComponent<SpriteRenderer>().sprite = loseSprite;
			}
			else if (mirroredGame.host.status == "DRAW") 
			{
				vsHostStatusGO.GetComponent<SpriteRenderer>().sprite = drawSprite;
			}
			
			if (mirroredGame.host.status == "PENDING")
			{
				leftScore = "PENDING!";
				vsHostStatusGO.GetComponent<SpriteRenderer>().sprite = null;
			}
			else
			{
				leftScore = mirroredGame.host.score.ToString() + " PTS";
			}
			
			leftName = mirroredGame.host.name;
			leftLevel = "LVL " + mirroredGame.host.level.ToString() + ", " + mirroredGame.host.ranking;
			leftGemCount = mirroredGame.host.win.ToString();
			
			//right
			if (mirroredGame.guest.status == "WIN") 
			{
				vsGuestStatusGO.GetComponent<SpriteRenderer>().sprite = winSprite;
			}
			else if (mirroredGame.guest.status == "LOSE") 
			{
				vsGuestStatusGO.GetComponent<SpriteRenderer>().sprite = loseSprite;
			}
			else if (mirroredGame.guest.status == "DRAW") 
			{
				vsGuestStatusGO.GetComponent<SpriteRenderer>().sprite = drawSprite;
			}
			
			if (mirroredGame.guest.status == "PENDING")
			{
				rightScore = "PENDING!";
				vsGuestStatusGO.GetComponent<SpriteRenderer>().sprite = null;
			}
			else
			{
				rightScore = mirroredGame.guest.score.ToString() + " PTS";
			}
			
			rightName = mirroredGame.guest.name;
			rightLevel = "LVL " + mirroredGame.guest.level.ToString() + ", " + mirroredGame.guest.ranking;
			rightGemCount = mirroredGame.guest.win.ToString();

			bid = mirroredGame.game.gems;
		}
		else if (gameType == "WinLoseChallenge")
		{
			bid = history.game.gems;
			
			vsStartButtonGO.SetActive(false);
			vsDeclineButtonGO.SetActive(false);
			vsAddGemButtonGO.SetActive(false);
			vsMinusGemButtonGO.SetActive(false);
			vsBackButtonGO.SetActive(false);
			vsCloseButtonGO.SetActive(true);
			
			vsGuestAvatarGO.SetActive(false);
			vsGuestAvatarPlaceholderGO.SetActive(false);
			vsGuestGemGO.SetActive(false);
			vsHostStatusGO.SetActive(false);
			vsGuestStatusGO.SetActive(false);
			vsPositionGO.SetActive(true);
			vsVersusGO.SetActive(false);
			vsScoreGO.SetActive(true);
			vsAddDeleteFriendGO.SetActive(false);
			vsChallengeStatusGO.SetActive(true);
			
			vsGuestAvatarGO.SetActive(false);
			vsGuestAvatarPlaceholderGO.SetActive(false);

			vsBannerGO.GetComponent<SpriteRenderer>().sprite = groupChallengeResultsBannerSprite;

			currentOpponentID = 0;
			/* VERSUS SCREEN DATA*/
			
			PLPlayerData playerData = PLPlayerDataHelper.CurrentUser();
			leftName = playerData.name;
			leftLevel = "LVL " + playerData.level.ToString() + ", " + playerData.ranking;
			leftGemCount = history.me.gemCount.ToString();

			rightScore = history.me.score.ToString() + " PTS";
			rightName = history.me.name;
			rightLevel = "LVL " + history.me.level.ToString() + ", " + history.me.ranking;
			rightGemCount = history.me.win.ToString();
			
			if (history.game.status == "PENDING") 
			{
				vsChallengeStatusGO.GetComponent<SpriteRenderer>().sprite = pendingSprite;
			}
			else if (history.game.status == "COMPLETED") 
			{
				if (history.me.pos == 1) 
				{
					vsChallengeStatusGO.GetComponent<SpriteRenderer>().sprite = winSprite;
				}
				else 
				{
					vsChallengeStatusGO.GetComponent<SpriteRenderer>().sprite = loseSprite;
				}
			}
			bid = history.game.gems;
		}

		// Same "_isMember" parse as in setGemSpritesForTag. gemTexture is drawn by OnGUI in the
		// group-challenge layout.
		bool isMember = bool.Parse(PlayerPrefs.GetString("_isMember"));
		if (!isMember)
		{
			gemTexture = plManager.gemNonMemberTexture;
		}
		else
		{	
			gemTexture = plManager.gemGrade1Texture;
		}

		// Runs after every branch, so the live friend list overrides the isFriend flag copied from
		// the record.
		if (plManager.isFriendsPlayers)
		{
			currentOpponentIsFriend = plManager.IsFriendInFriendList(currentOpponentID);
		}

		// These calls run every frame, so gem sprites follow a membership change without reopening
		// the screen.
		setGemSpritesForTag("VSGem");
		setGemSpritesForTag("VSGuestGem");
	}
	
	/// <summary>
	/// OnGUI can run several times per frame. Apart from the friend sprite, it only reads state
	/// that Update prepared.
	/// </summary>
	void OnGUI()
	{	
		// Label settings below change the shared skin object, so each label sets the alignment and
		// size it needs, and the end restores black UpperLeft.
		GUI.skin = defaultGUISkin;

		setAddDeleteFriendSprite(currentOpponentIsFriend);

		// Both group-challenge modes use a single-player layout that reads history directly, so
		// history must be set for either.
		if (gameType != "WinLoseChallenge" && gameType != "HistoryGroupChallenge")
		{

			GUI.skin.label.alignment = TextAnchor.UpperLeft;
			GUI.skin.label.fontSize = PLScreenHelper.FontSize(12);
			GUI.Label(PLScreenHelper.PLRect(545, 220, 500, 150), leftScore);

			GUI.skin.label.fontSize = PLScreenHelper.FontSize(14);
			GUI.skin.label.alignment = TextAnchor.UpperCenter;
			GUI.Label(PLScreenHelper.PLRect(65,523,600,86), leftName);
			
			GUI.skin.label.fontSize = PLScreenHelper.FontSize(18);
			GUI.Label(PLScreenHelper.PLRect(65,603,600,65), leftLevel);
			
			GUI.skin.label.alignment = TextAnchor.UpperLeft;
			GUI.Label(PLScreenHelper.PLRect(296, 677, 500, 150), leftGemCount);
			
			GUI.skin.label.alignment = TextAnchor.UpperRight;
			GUI.skin.label.fontSize = PLScreenHelper.FontSize(12);
			GUI.Label(PLScreenHelper.PLRect(865, 417, 500, 150), rightScore);
			
			GUI.skin.label.alignment = TextAnchor.UpperCenter;
			GUI.skin.label.fontSize = PLScreenHelper.FontSize(14);
			GUI.Label(PLScreenHelper.PLRect(1255,523,600,86), rightName);
			
			GUI.skin.label.fontSize = PLScreenHelper.FontSize(18);
			GUI.Label(PLScreenHelper.PLRect(1255,603,600,65), rightLevel);
			
			GUI.skin.label.alignment = TextAnchor.UpperLeft;
			GUI.Label(PLScreenHelper.PLRect(1485, 677, 500, 150), rightGemCount);
		}
		else {
			GUI.skin.label.alignment = TextAnchor.UpperCenter;
			GUI.skin.label.fontSize = PLScreenHelper.FontSize(14);
			GUI.Label(PLScreenHelper.PLRect(65,523,600,86), leftName);
			
			GUI.skin.label.fontSize = PLScreenHelper.FontSize(18);
			GUI.Label(PLScreenHelper.PLRect(65,603,600,65), leftLevel);
			
			GUI.skin.label.alignment = TextAnchor.UpperLeft;
			GUI.Label(PLScreenHelper.PLRect(296, 677, 500, 150), leftGemCount);
			
			GUI.skin.label.alignment = TextAnchor.UpperCenter;
			GUI.skin.label.fontSize = PLScreenHelper.FontSize(12);
			// The score is read straight from history.me, not from rightScore.
			GUI.Label(PLScreenHelper.PLRect(710, 430, 500, 150), history.me.score.ToString() + " PTS");

			GUI.skin.label.alignment = TextAnchor.UpperCenter;
			GUI.skin.label.fontSize = PLScreenHelper.FontSize(8);
			// Position shows "--" while the challenge is pending.
			if (history.game.status == "PENDING")
			{
				GUI.Label(PLScreenHelper.PLRect(1215, 480, 500, 150), "--");
			}
			else
			{
				GUI.Label(PLScreenHelper.PLRect(1215, 480, 500, 150), history.me.pos.ToString());
			}
			
			GUI.skin.label.fontSize = PLScreenHelper.FontSize(14);
			GUI.skin.button.fontSize = PLScreenHelper.FontSize(14);
			GUI.skin.label.alignment = TextAnchor.UpperLeft;
			GUI.Label(PLScreenHelper.PLRect(1285,721,750,100), history.game.name);
			// Shows the fill count; current 3 of size 8 reads "(3/8)".
			GUI.Label(PLScreenHelper.PLRect(1285,814,500,100), "(" + history.game.current.ToString() + "/" + history.game.size.ToString() + ")");
			
			GUI.DrawTexture(PLScreenHelper.PLRect(1564,794,100,100),gemTexture);
			GUI.Label(PLScreenHelper.PLRect(1680, 814, 500, 100), history.game.gems.ToString());
		}
		
		GUI.skin.label.fontSize = PLScreenHelper.FontSize(14);
		GUI.skin.label.normal.textColor = Color.white;
		GUI.skin.label.alignment = TextAnchor.UpperCenter;
		// The stake is drawn in every mode in white, and black is restored right after for the
		// next user of the skin.
		GUI.Label(PLScreenHelper.PLRect(696f,620f,600f,150), bid.ToString());
		GUI.skin.label.normal.textColor = Color.black;
		GUI.skin.label.alignment = TextAnchor.UpperLeft;
	}
}
