/*
 * Draws PLManager's friend list as a touch-scrolled IMGUI table. OnGUI pulls friendsPlayers and
 * its count each pass and opens a window whose DoWindow draws only visible rows through DoRow.
 * Update reads one touch to select, drag or fling the list and lets a fling coast to a stop; the
 * listSize and numRows it uses come from the latest OnGUI pass, so both are zero before the first.
 * Tapping a row opens the versus screen for that friend.
 */
using UnityEngine;

/// <summary>
/// Awake, Update and OnGUI also run in the editor, so a PLManager-tagged object is needed there
/// too.
/// </summary>
[ExecuteInEditMode()]
public class FRTable : MonoBehaviour {
	
	public GUISkin optionsSkin;
	public GUIStyle rowSelectedStyle;
	public Texture2D gemTexture;
	public Texture2D rowBGTexture;
	
	public Texture2D avatarTexture;
	public Texture2D avatarPlaceholderTexture;
	
	public float xPosition;
	public float yPosition;
	public float tableWidth;
	public float tableHeight;
	
	private Vector3 screenPosition;
	
	public System.Collections.Generic.List<PLPlayerDataObject.PLPlayerData> friendsPlayers;
	
	private PLPlayerDataObject.PLPlayerData currentUser;
	
	
	public float inertiaDuration = 0.75f;
	/// <summary>
	/// Row a touch began on, or -1 for none; DoWindow draws that row with rowSelectedStyle.
	/// </summary>
	private int selected = -1;
	
	private float scrollVelocity;
	private float timeTouchPhaseEnded;
	
	private PLManager plManager;

	
	public Vector2 scrollPosition;
	private int 	numRows;
	private Vector2 rowSize;
	
	public Vector2 windowMargin;		
	public Vector2 listMargin;			
	
	private Rect 	windowRect;
	private Vector2 listSize;
		
	//---------------------------------------------
	// PL
	//---------------------------------------------
	
	void Awake () {
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
				
		// Sizes are fixed once here, so later changes to tableWidth do not resize rows; with
		// tableWidth 1630 a row is PLWidth(1550) wide, the design width of windowRect.
		rowSize = new Vector2(PLScreenFunctions.PLScreenHelper.PLWidth(tableWidth - 80), PLScreenFunctions.PLScreenHelper.PLHeight(120));
		windowRect = PLScreenFunctions.PLScreenHelper.PLRect(185, 298, 1550, 600);
		
	}
	
	void Update () {
		if (Input.touchCount != 1)
		{
			selected = -1;
			if (scrollVelocity != 0.0f)
			{
				// slow down over time
				float t = (Time.time - timeTouchPhaseEnded) / inertiaDuration;
				
		        // At or past either end (y at most 0, or at least the content height minus the
		        // visible height) the speed's sign flips so the list bounces back.
		        if ((scrollPosition.y <= 0) || (scrollPosition.y >= numRows * rowSize.y - listSize.y))
		        {
		            scrollVelocity = -scrollVelocity;
		        }
				
				// Example: with inertiaDuration 0.75, 0.375 s after release t is 0.5 and the list
				// moves at half the release speed.
				float frameVelocity = Mathf.Lerp(scrollVelocity, 0, t);
				scrollPosition.y += frameVelocity * Time.deltaTime;
				
				if (t >= 1.0f)
					scrollVelocity = 0.0f;
			}
			return;
		}

		// Branches are tried in order: a press inside picks a row and stops coasting, a cancel or
		// any touch outside clears the selection, a drag inside clears it and scrolls by the
		// finger delta times tableScrollOffset, and a stationary touch changes nothing.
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
				// Last frame's movement over its duration, truncated, e.g. 30 px in 0.016 s gives
				// 1875; a drag clears selected, so its release lands here, and a slower release
				// keeps the old speed but restarts the decay clock.
				scrollVelocity = (int)(touch.deltaPosition.y/touch.deltaTime);
			}
			timeTouchPhaseEnded = Time.time;
		}


	}
	
	
	//---------------------------------------------
	// Handle GUI events
	//---------------------------------------------
	
	void OnGUI() {
		if(plManager.isFriendsPlayers) {
			screenPosition = plManager.plCamera.WorldToScreenPoint(transform.position);
			screenPosition.x -= Screen.width / 2f;
			screenPosition.y -= Screen.height / 2f;
		
			GUI.skin = optionsSkin;
			GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(14);
			GUI.skin.button.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(14);
		
			listSize = new Vector2(windowRect.width,windowRect.height);
		
			friendsPlayers = plManager.friendsPlayers;
			numRows = friendsPlayers != null ? friendsPlayers.Count : 0;

			if(friendsPlayers != null) {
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

 		// Content height stacks every row; the position BeginScrollView returns is stored, so GUI
 		// scrolling and touch scrolling share one value.
 		Rect viewWindow = new Rect(0,0,rowSize.x,numRows*rowSize.y);
		scrollPosition = GUI.BeginScrollView(clipWindow, scrollPosition, viewWindow, false, false);
		
		Rect r = new Rect(0, 0, rowSize.x, rowSize.y);
		
		
		// Example: rows 120 high, scroll 250, clip 600 high: rows 0 and 1 end before 250 and are
		// skipped, rows 2 to 7 are drawn, and row 8 starts at 960, past 850.
		for (int i = 0; i < numRows; ++i) {
			// Only fill in rows that will be drawn inside the visible area
			if ((r.yMax >= scrollPosition.y) && (r.yMin <= scrollPosition.y + clipWindow.height)) {
				bool clicked = false;
				var rowName = string.Empty;
				// Both branches draw the row contents, then lay an empty button over the whole
				// row.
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
		// Example: Screen.height 1080, touch y 600, scroll 100, window y 298, list margin 20 gives
		// 1080-600+100-298-20 = 262, which is row 2 at 120 per row.
		float y = Screen.height - touchPos.y;		// Flip Y
		
		y += scrollPosition.y;						// Add scroll position
		y -= windowRect.y;						// Remove window y
		y -= listMargin.y;							// Remove list yMargin

		int row = (int)(y / rowSize.y);					// Get row number
		// With no rows this yields -1, meaning no selection.
		row = Mathf.Min(row, numRows - 1);					// Clamp to the last row
		return row;
	}
	
	private bool IsTouchInsideList(Vector2 touchPos) {		// Touch/mouse position
		// Touch y counts up from the bottom and GUI rects count down from the top, hence the flip.
		Vector2 screenPos = new Vector2(touchPos.x, Screen.height-touchPos.y);
		return ( new Rect(listMargin.x+windowRect.x, listMargin.y+windowRect.y, listSize.x, listSize.y) ).Contains(screenPos);
	}
	
	//---------------------------------------------
	// Draw table row
	//---------------------------------------------
	
	private void DoRow(float rowOffset, int row) {
		
		PLPlayerDataObject.PLPlayerData data = friendsPlayers[row];
		
		GUI.DrawTexture(PLScreenFunctions.PLScreenHelper.PLRectRow(0, 0, 1550, 120, rowOffset), rowBGTexture);

		GUI.DrawTexture(PLScreenFunctions.PLScreenHelper.PLRectRow(121, 10, 100, 100, rowOffset), avatarTexture);
		GUI.DrawTexture(PLScreenFunctions.PLScreenHelper.PLRectRow(131, 20, 80, 80, rowOffset), avatarPlaceholderTexture);
		
		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(330,30,300, 100, rowOffset), data.name);
		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(800,30,500, 100, rowOffset), data.ranking);
		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(1200,30,500, 100, rowOffset), "LEVEL "+data.level);
	
		if(GUI.Button(PLScreenFunctions.PLScreenHelper.PLRectRow(0,0,1550,120, rowOffset), string.Empty)) {
			Debug.Log("Player mouse-clicked on row "+row);
			// The tapped friend goes in the third argument with "Friends" last; the other
			// arguments are null.
			plManager.ShowVersusScreen(null, null, data, null, null, "Friends");
		}
	}
	
}
