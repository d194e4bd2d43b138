/*
 * Lists PLManager's group challenge games in a touch-scrolled IMGUI table and lets the player join
 * one. OnGUI pulls groupChallengeGames and its count each pass while isGroupChallengeGames is set,
 * and DoWindow draws the visible rows through DoRow. Update picks the gem icon from the stored
 * membership flag, then reads one touch to select, drag or fling the list, letting a fling coast
 * to a stop over inertiaDuration. Tapping a row checks the join rules and, if they pass, stores
 * the game in PLManager and opens the second group challenge screen.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class GCTable : MonoBehaviour {
	
	public GUISkin optionsSkin;
	public GUIStyle rowSelectedStyle;
	/// <summary>
	/// Chosen in Update from the membership flag and drawn beside each row's gem cost.
	/// </summary>
	private Texture2D gemTexture;
	public Texture2D rowBGTexture;
	
	public float xPosition;
	public float yPosition;
	public float tableWidth;
	public float tableHeight;
	
	private Vector3 screenPosition;
	
	public float inertiaDuration = 0.75f;
	private int selected = -1;
	
	private float scrollVelocity;
	private float timeTouchPhaseEnded;
	
	private PLManager plManager;
	
	public System.Collections.Generic.List<PLChallengeGameDataObject.PLChallengeGameData> groupChallengeGames;
	
	public Vector2 scrollPosition;
	private int 	numRows;
	private Vector2 rowSize;
	
	public Vector2 windowMargin;		
	public Vector2 listMargin;			
	
	private Rect 	windowRect;
	private Vector2 listSize;
	
	
	/// <summary>
	/// Set per row tap to whether the current user's name already appears among that game's
	/// players.
	/// </summary>
	private bool enterOnce;
		
	//---------------------------------------------
	// PL
	//---------------------------------------------
	
	void Awake () {
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
				
		// Fixed once here: with tableWidth 1630 a row is PLWidth(1550) wide and PLHeight(120)
		// tall; later changes to tableWidth do not resize rows.
		rowSize = new Vector2(PLScreenFunctions.PLScreenHelper.PLWidth(tableWidth - 80), PLScreenFunctions.PLScreenHelper.PLHeight(120));
		windowRect = PLScreenFunctions.PLScreenHelper.PLRect(185, 298, 1550, 600);
		
		
	}
	
	void Update () {
		
		// GET MEMBER STATUS
		bool isMember = bool.Parse(PlayerPrefs.GetString("_isMember"));
		
		// The flag is re-read from PlayerPrefs every frame, so a change shows on the next frame;
		// bool.Parse throws unless the value is True or False.
		if(!isMember) {
			gemTexture = plManager.gemNonMemberTexture;
		} else {
			gemTexture = plManager.gemGrade1Texture;
		}
		
		if (Input.touchCount != 1)
		{
			selected = -1;
			if (scrollVelocity != 0.0f)
			{
				// slow down over time
				float t = (Time.time - timeTouchPhaseEnded) / inertiaDuration;
				
		        // Once the list is at or past the top (y at most 0) or the bottom (content height
		        // minus visible height), the coasting speed's sign flips so it heads back.
		        if ((scrollPosition.y <= 0) || (scrollPosition.y >= numRows * rowSize.y - listSize.y))
		        {
		            scrollVelocity = -scrollVelocity;
		        }
				
				// Speed decays linearly from the release value to zero as t goes from 0 to 1; e.g.
				// 0.375 s into a 0.75 s inertia it is half, and from t 1 on it is zero.
				float frameVelocity = Mathf.Lerp(scrollVelocity, 0, t);
				scrollPosition.y += frameVelocity * Time.deltaTime;
				
				if (t >= 1.0f)
					scrollVelocity = 0.0f;
			}
			return;
		}

		// Only the first touch is read; with zero or several touches the block above only coasts
		// and clears the selection.
		Touch touch = Input.touches[0];
		
		bool touchInList = IsTouchInsideList(touch.position);
		
		// Touch starting in list area:
		if ((touch.phase == TouchPhase.Began) && (touchInList))
		{
			selected = TouchToRowIndex(touch.position);
			scrollVelocity = 0.0f;
	
		// Touch ending outside list area (cancel)
		} else if ((touch.phase == TouchPhase.Canceled) || (!touchInList)) {
			selected = -1;

			
		// Scroll up and down
		} else if ((touch.phase == TouchPhase.Moved) && touchInList) {
			// Cancel any row selection
			selected = -1;
		
			// Set the scrollposition
			scrollPosition.y += touch.deltaPosition.y * plManager.tableScrollOffset;
			
			
		// Finger released from row area:
		} else if ((touch.phase == TouchPhase.Ended) && (selected > -1)  && touchInList) {
			Debug.Log("Player selected row "+selected);
		} else if (touch.phase == TouchPhase.Ended) {
			// A release that moved 10 or more pixels in its last frame starts the inertia.
			if (Mathf.Abs(touch.deltaPosition.y) >= 10) {
				// Release speed is the last frame's delta over its duration, truncated: 20 px in
				// 0.02 s gives 1000 px/s; below 10 px the old speed is kept but the decay clock
				// restarts.
				scrollVelocity = (int)(touch.deltaPosition.y/touch.deltaTime);
			}
			timeTouchPhaseEnded = Time.time;
		}


	}
	
	
	//---------------------------------------------
	// Handle GUI events
	//---------------------------------------------
	
	void OnGUI() {
		if(plManager.isGroupChallengeGames) {
			screenPosition = plManager.plCamera.WorldToScreenPoint(transform.position);
			screenPosition.x -= Screen.width / 2f;
			screenPosition.y -= Screen.height / 2f;
		
			GUI.skin = optionsSkin;
			GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(14);
			GUI.skin.button.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(14);
		
			// The window's size is the visible list size that Update's scroll bounds and
			// IsTouchInsideList depend on.
			listSize = new Vector2(windowRect.width,windowRect.height);
		
			groupChallengeGames = plManager.groupChallengeGames;
			numRows = groupChallengeGames != null ? groupChallengeGames.Count : 0;

			if(groupChallengeGames != null) {
				GUI.Window(0,windowRect,DoWindow, string.Empty);
				
			}
			
		}
	}
	
	//---------------------------------------------
	// Draw table
	//---------------------------------------------
	
	private void DoWindow (int windowID) {
		
		Rect clipWindow = new Rect(
			listMargin.x,
            listMargin.y,
            listSize.x,
			listSize.y);

 		// Content spans all rows stacked; the position BeginScrollView returns is kept, so GUI
 		// scrolling and touch scrolling move one value.
 		Rect viewWindow = new Rect(0,0,rowSize.x,numRows*rowSize.y);
		scrollPosition = GUI.BeginScrollView(clipWindow, scrollPosition, viewWindow, false, false);
		
		Rect r = new Rect(0, 0, rowSize.x, rowSize.y);
		
		
		// Only rows overlapping the visible band are drawn: rows 120 high with scroll 250 and a
		// 600-high clip draw rows 2 to 7.
		for (int i = 0; i < numRows; ++i) {
			// Only fill in rows that will be drawn inside the visible area
			if ((r.yMax >= scrollPosition.y) && (r.yMin <= scrollPosition.y + clipWindow.height)) {
				bool clicked = false;
				var rowName = string.Empty;
				// The row under the starting touch gets rowSelectedStyle on its overlay button;
				// others use the skin's default button.
				if (i == selected) {
					DoRow(r.y, i);
					clicked = GUI.Button(r,rowName,rowSelectedStyle);
					Debug.Log("Player mouse-clicked on row "+i);
				} else {
					DoRow(r.y, i);
					clicked = GUI.Button(r,rowName);
				}
				
				// On mouse click
				if ((clicked) && (Application.platform!=RuntimePlatform.Android)) {
					Debug.Log("Player mouse-clicked on row "+i);
				}
			}
			r.y += rowSize.y;
		}		
	
		GUI.EndScrollView();
		
	}
	
	
	//---------------------------------------------
	// Check Touches
	//---------------------------------------------
	
	private int TouchToRowIndex(Vector2 touchPos) {
		// Example: Screen.height 1080, touch y 600, scroll 100, window y 298, margin 20 gives 262,
		// so row 2 at 120 per row; an empty list clamps to -1.
		float y = Screen.height - touchPos.y;		// Flip Y
		
		y += scrollPosition.y;						// Add scroll position
		y -= windowRect.y;						// Remove window y
		y -= listMargin.y;							// Remove list yMargin

		int row = (int)(y / rowSize.y);					// Get row number
		row = Mathf.Min(row, numRows - 1);					// Clamp to the last row
		return row;
	}
	
	private bool IsTouchInsideList(Vector2 touchPos) {		// Touch/mouse position
		// Touch y runs up from the bottom, so it is flipped before testing the list's on-screen
		// rect, which is the window offset by listMargin.
		Vector2 screenPos = new Vector2(touchPos.x, Screen.height-touchPos.y);
		return ( new Rect(listMargin.x+windowRect.x, listMargin.y+windowRect.y, listSize.x, listSize.y) ).Contains(screenPos);
	}
	
	//---------------------------------------------
	// Draw table row
	//---------------------------------------------
	
	private void DoRow(float rowOffset, int row) {
		
		PLChallengeGameDataObject.PLChallengeGameData data = groupChallengeGames[row];
		
		GUI.DrawTexture(PLScreenFunctions.PLScreenHelper.PLRectRow(0, 0, 1550, 120, rowOffset), rowBGTexture);
		
		// Row numbers shown start at 1.
		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(47,31,500, 100, rowOffset), (row+1).ToString());
		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(194,31,750, 100, rowOffset), data.game.name);
		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(950,31,500, 100, rowOffset), data.game.current.ToString()+"/"+data.game.size.ToString());
		
		GUI.DrawTexture(PLScreenFunctions.PLScreenHelper.PLRectRow(1200, 20, 80, 80, rowOffset), gemTexture);
		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(1326,31,500, 100, rowOffset), data.game.gems.ToString());
	
		if(GUI.Button(PLScreenFunctions.PLScreenHelper.PLRectRow(0,0,1550,120, rowOffset), string.Empty)) {
			Debug.Log("Player mouse-clicked on row "+row+" "+data.players.Count);

			enterOnce = false;
			// Entry is matched by player name, calling CurrentUser for each player.
			foreach (PLChallengeGameDataObject.PLChallengeGameData.Player p in data.players) {
				if(p.name == plManager.CurrentUser().name) {
					enterOnce = true;	
				}
			}
			
			// Example: with 5 gems and a 10-gem game the join is refused; with 10 gems and no
			// earlier entry the game is stored as selected and screen 2 opens.
			if(plManager.CurrentUser().gemCount >= data.game.gems && !enterOnce) {
				plManager.selectedGroupChallengeGame = data;
				plManager.ShowGroupChallengeScreen2(data);
			} else {
				Debug.Log("Unable to join! You have already entered once or your gem count is too low");
			}

		}
	}
	
}
