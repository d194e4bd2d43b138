using UnityEngine;

[ExecuteInEditMode]
public class GCTable2 : MonoBehaviour {

	private int selected = -1;
	
	public float inertiaDuration = 0.75f;
	
	public GUISkin optionsSkin;
	
	public GUIStyle rowSelectedStyle;
	
	public Texture2D rowBGTexture;
	
	public Texture2D rowUserBGTexture;
	
	public float xPosition;
	public float yPosition;
	public float tableWidth;
	public float tableHeight;
	
	private Vector3 screenPosition;
	
	public PLChallengeGameDataObject.PLChallengeGameData challengeGame;
	public System.Collections.Generic.List<PLChallengeGameDataObject.PLChallengeGameData.Player> players;
	
	private PLPlayerDataObject.PLPlayerData currentUser;
	
	private PLManager plManager;
	
	private float scrollVelocity;
	private float timeTouchPhaseEnded;
	
	public Vector2 scrollPosition;
	
	private int numRows;
	private Vector2 rowSize;
	public Vector2 windowMargin;
	public Vector2 listMargin;
	
	private Rect windowRect;
	private Vector2 listSize;
	
	void Awake(){
		
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
			
		// Row size is fixed here from tableWidth, so changing tableWidth after Awake does not
		// resize rows.
		rowSize = new Vector2(PLScreenFunctions.PLScreenHelper.PLWidth(tableWidth - 80),PLScreenFunctions.PLScreenHelper.PLHeight(120));
		windowRect = PLScreenFunctions.PLScreenHelper.PLRect(185,298,1550,400);
	}
	
	void OnEnable(){
		
		currentUser = PLPlayerDataObject.PLPlayerDataHelper.CurrentUser();
	}
	
	
	// Update is called once per frame
	void Update () {
	
		// Zero touches and multi-touch are handled alike: the selection is dropped and only the
		// inertia glide runs.
		if (Input.touchCount != 1)
		{
			selected = -1;

			if (scrollVelocity != 0.0f)
			{   // slow down over time
				float t = (Time.time - timeTouchPhaseEnded) / inertiaDuration;
				if (scrollPosition.y <= 0 || scrollPosition.y >= numRows * rowSize.y - listSize.y)
				{   // if scrolled past the top or bottom row, reverse the velocity to simulate bounce
					scrollVelocity = -scrollVelocity;
				}
				// Velocity eases linearly from its release value to zero as t goes from 0 to 1, so
				// the glide lasts inertiaDuration seconds.
				float frameVelocity = Mathf.Lerp(scrollVelocity, 0, t);
				scrollPosition.y += frameVelocity * Time.deltaTime;
				if (t >= 1.0f)
					scrollVelocity = 0.0f; // stop scrolling
			}
		}
		else
		{
			Touch touch = Input.touches[0]; // get the first touch
			bool bIsInsideList = IsTouchInsideList(touch.position);
			
			if (touch.phase == TouchPhase.Began && bIsInsideList)
			{   // start tracking a touch when it first goes down on the list
				selected = TouchToRowIndex(touch.position);
				scrollVelocity = 0.0f;
			}
			
			else if (touch.phase == TouchPhase.Canceled || !bIsInsideList)
			{   // cancel the touch if it moves off the list or is interrupted
				selected = -1;
			}
			else if (touch.phase == TouchPhase.Moved && bIsInsideList)
			{   // while the touch is moving, just track it directly
				selected = -1; // moving cancels selection
				// Touch y grows upward, so dragging up raises scrollPosition.y by the drag delta
				// times the manager's scale.
				scrollPosition.y += touch.deltaPosition.y * plManager.tableScrollOffset;
			}
			else if (touch.phase == TouchPhase.Ended &&
			         selected > -1 &&
					 bIsInsideList)
			{   // touch selects the row it ended on
				Debug.Log("Player selected row " + selected);
			}
			else if (touch.phase == TouchPhase.Ended)
			{
				// A release that moved 10 or more pixels in its last frame starts the inertia.
				if (Mathf.Abs(touch.deltaPosition.y) >= 10)
				{
					scrollVelocity = (int)(touch.deltaPosition.y/touch.deltaTime);
				}
				timeTouchPhaseEnded = Time.time;
			}
		}

	}
	
	void OnGUI() 
	{
		
		if(plManager.isGroupChallengeGames){
			
			// The game is re-read from GCScreen2 on every GUI event, so an object tagged GCScreen2
			// must exist whenever isGroupChallengeGames is set.
			challengeGame = GameObject.FindGameObjectWithTag("GCScreen2").GetComponent<GCScreen2>().challengeGame;
			
			players = challengeGame.players;
			
			screenPosition = plManager.plCamera.WorldToScreenPoint(transform.position);
			screenPosition.x -= Screen.width/2f;
			screenPosition.y -= Screen.height/2f;
			
			GUI.skin = optionsSkin;
			
			GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(14);
			GUI.skin.button.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(14);
			
			listSize = new Vector2(windowRect.width, windowRect.height);

			// With no player list the row count is zero and no window is drawn.
			numRows = players != null ? players.Count : 0;
			
			if(players != null){
				GUI.Window(0, windowRect, DoWindow, string.Empty);
			}
		
		}
		
	}
	
	void DoWindow(int windowID)
	{
		Rect listRect = new Rect(listMargin.x, listMargin.y, listSize.x, listSize.y);
		// Content height is row count times row height, e.g. 10 rows of 120 give 1200.
		Rect scrollRect = new Rect(0, 0, rowSize.x, numRows * rowSize.y);
		
		scrollPosition = GUI.BeginScrollView(listRect, scrollPosition, scrollRect, false, false);
		
		Rect rowRect = new Rect(0, 0, rowSize.x, rowSize.y);
		for (int i = 0; i < numRows; ++i)
		{
			// Rows wholly outside the visible band are skipped but still advance rowRect.
			if (rowRect.yMax >= scrollPosition.y &&
				rowRect.yMin <= scrollPosition.y + listRect.height)
			{   // only draw content for rows that are visible
				bool pressedButton = false;
				
				string rowText = string.Empty;
				
				if (i == selected)
				{					
					// Content is drawn before the button so the button sits on top and catches
					// clicks.
					DoRow(rowRect.y, i);
					
					pressedButton = GUI.Button(rowRect, rowText, rowSelectedStyle);

					Debug.Log("Player mouse-clicked on row " + i);
				}
				else
				{									
					DoRow(rowRect.y, i);
					
					pressedButton = GUI.Button(rowRect, rowText);
				}
				
				if (pressedButton && Application.platform != RuntimePlatform.IPhonePlayer)
				{   // make detection work for mouse clicks in the editor for easier debugging
					Debug.Log("Player mouse-clicked on row " + i);
				}
			}
			
			rowRect.y += rowSize.y; // iterate the row's y position
		}
		
		GUI.EndScrollView();
	}
	
	// translates a touch position to a row index
	int TouchToRowIndex(Vector2 touchPos)
	{
		// This gives a top-down y inside the scrolled content. For example, on a 1080-high screen
		// a touch at y 680 is 400 from the top.
		float yPos = Screen.height - touchPos.y; // touch y pos is measured bottom-to-top
		yPos += scrollPosition.y;           // account for scrolling
		yPos -= windowRect.y;			    // account for the app window boundary (y)
		yPos -= listMargin.y;               // account for the list boundary
		int row = (int)(yPos / rowSize.y);  // divide by row height to get the result
		row = Mathf.Min(row, numRows - 1);     // clamp the result to the right value since the list could be scrolled past the bottom
		return row;
	}
	
	// checks if a touch position falls within the list rectangle
	bool IsTouchInsideList(Vector2 touchPos)
	{
		
		// Flips touch y into the top-left origin used by GUI rects.
		Vector2 screenPos = new Vector2(touchPos.x, Screen.height - touchPos.y);
		
		// Screen-space list area is the window origin plus the list margin, sized like the window.
		Rect rect = new Rect(listMargin.x + windowRect.x, listMargin.y + windowRect.y, listSize.x, listSize.y);
		return rect.Contains(screenPos);
	}
	
	void DoRow(float rowOffset, int row){
		
		// row must be below players.Count.
		PLChallengeGameDataObject.PLChallengeGameData.Player player = players[row];
		
		// The current user's row gets its own background.
		if(player.id == currentUser.id){
			// Rows are laid out in 1550 by 120 design units, matching the window width and the 120
			// used for rowSize.
			GUI.DrawTexture(PLScreenFunctions.PLScreenHelper.PLRectRow(0,0,1550,120, rowOffset), 
				rowUserBGTexture); 
		}
		else{
			GUI.DrawTexture(PLScreenFunctions.PLScreenHelper.PLRectRow(0,0,1550,120, rowOffset), 
				rowBGTexture); 
		}
		
		// The rank shown is the 1-based list position, so list order is the displayed ranking.
		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(0+47,0+31,500,100, rowOffset), (row+1).ToString());
		
		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(0+310,0+31,500,100, rowOffset), player.name);
			
		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(0+810,0+31,500,100, rowOffset), "LEVEL " + player.level.ToString());
			
		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(0+1216,0+31,500,100, rowOffset), player.record);
			
		if(GUI.Button(PLScreenFunctions.PLScreenHelper.PLRectRow(0,0,1550,120, rowOffset),string.Empty))
			Debug.Log("Player mouse-clicked on row " + row);
		
	}
}
