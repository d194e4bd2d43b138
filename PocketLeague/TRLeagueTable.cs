using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Scrolling IMGUI list of leagues. Update turns single-finger touches into scrolling and row
/// selection, and OnGUI draws only while the manager's isLeagues flag is set. ExecuteInEditMode
/// makes these callbacks run in the editor too.
/// </summary>
[ExecuteInEditMode()]
public class TRLeagueTable : MonoBehaviour
{
	// export some settings
	public GUISkin optionsSkin;
	public GUIStyle rowSelectedStyle;
	public Texture2D rowBGTexture;
	
	public float xPosition;
	public float yPosition;
	public float tableWidth;
	public float tableHeight;
	
	// the world position of this gui
	private Vector3 screenPosition;
	
	// list of games
	private GameObject trTableGO;
	public List<PLLeagueDataObject.PLLeagueData> leagues;
	
	// retrieve global variables
	private PLManager plManager;

	// record which row the mouse clicked on
	private int selected = -1;
	
	// scroll-related
	private float scrollVelocity;
	/// <summary>
	/// Seconds over which a fling's velocity is lerped down to zero. It divides the elapsed time,
	/// so it must stay above zero.
	/// </summary>
	public float inertiaDuration = 0.75f;
	private float timeTouchPhaseEnded;
	public Vector2 scrollPosition;
	private int numRows;
	private Vector2 rowSize;
	
	// size of margins around list
	public Vector2 windowMargin;
	public Vector2 listMargin;
	private Rect windowRect;		// area that contains the list
	private Vector2 listSize;		// area that is viewable

	
	private void Awake()
	{
		// retrieve the manager class
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
		
		// initialize the table
		trTableGO = GameObject.FindGameObjectWithTag("TRTable");
		
		// store cell sizes
		rowSize = new Vector2(PLScreenFunctions.PLScreenHelper.PLWidth(tableWidth), PLScreenFunctions.PLScreenHelper.PLHeight(90));
			
		// store window rect
		windowRect = PLScreenFunctions.PLScreenHelper.PLRect(970, 180, 400, 718);
	}
	
	private void Update()
	{	
		// Zero or several fingers clear the selection and let any inertia run out. Only exactly
		// one finger scrolls or selects.
		if(Input.touchCount != 1) 
		{
			selected = -1;
				
			// Return to bounds
			if (scrollVelocity != 0.0f)
			{
				// Fraction of the inertia time used since the finger lifted. For example, 0.375 s
				// into a 0.75 s duration gives t = 0.5, so this frame moves at half the release
				// velocity.
				float t = (Time.time - timeTouchPhaseEnded) / inertiaDuration;
				
				// While the position sits at or past either end of the content, the velocity flips
				// sign every frame.
				if (scrollPosition.y <= 0 || scrollPosition.y >= (numRows*rowSize.y)-listSize.y)
				{
					scrollVelocity = -scrollVelocity;
				}
				// Slow down over time
				float frameVelocity = Mathf.Lerp(scrollVelocity, 0, t);
				scrollPosition.y += frameVelocity * Time.deltaTime;
				// Lerp clamps t, so after the full duration the frame velocity is already zero and
				// inertia stops.
				if (t >= 1.0f)
				{
					scrollVelocity = 0;
				}
			}
			
			return;
		}
		
		// assume the player is using one finger
		Touch touch = Input.touches[0];
		bool touchInList = IsTouchInsideList(touch.position);
		
		
		// A press inside the list picks its row and halts any running inertia, so the list holds
		// still under the finger.
		if(touch.phase == TouchPhase.Began && touchInList)
		{
			selected = TouchToRowIndex(touch.position);
			scrollVelocity = 0;
		}
		else if(touch.phase == TouchPhase.Canceled || !touchInList)
		{
			// A touch outside the list drops the selection whatever its phase.
			selected = -1;
		}
		else if(touch.phase == TouchPhase.Moved && touchInList)
		{
			// nullify selection
			selected = -1;
				
			// update the scrolling
			scrollPosition.y += touch.deltaPosition.y*plManager.tableScrollOffset;
		}
		else if(touch.phase == TouchPhase.Ended)
		{
			if(selected > -1 && touchInList)
			{
				Debug.Log("Player selected row " + selected);
			}
			else
			{
				// A release that moved 10 or more pixels in its last frame starts the inertia.
				if(Mathf.Abs(touch.deltaPosition.y) >= 10)
				{
					scrollVelocity = (int)(touch.deltaPosition.y/touch.deltaTime);
				}
				timeTouchPhaseEnded = Time.time;
			}
		}
	}
	
	void OnGUI()
	{
		if(plManager.isLeagues)
		{	
			// set screen position
			screenPosition = plManager.plCamera.WorldToScreenPoint(transform.position);
			// Make the position relative to the screen centre rather than the bottom-left corner.
			screenPosition.x -= Screen.width/2;
			screenPosition.y -= Screen.height/2;
			
			// make sure the correct skin is being used
			GUI.skin = optionsSkin;
			
			// set list size
			listSize = new Vector2(windowRect.width, windowRect.height);
			
			// get the list of leagues to display
			leagues = plManager.leagues;
			// Refreshed on every GUI pass, so Update and DoWindow both see the current list
			// length.
			numRows = leagues != null ? leagues.Count : 0;
			
			if(leagues != null)
			{
				// create the window, unfortunately we have to specify a unique identifier
				// (in this case it's 0 since there's only one window active in the GUI)
				GUI.Window(0, windowRect, DoWindow, string.Empty);
			}
		}
	}
	
	/// <summary>
	/// Only rows overlapping the visible band are drawn, but every row's y is still advanced so row
	/// n always sits at n * rowSize.y.
	/// </summary>
	void DoWindow(int windowID)
	{
		// The rect that the list must fit in
		Rect listRect = new Rect(listMargin.x, listMargin.y, listSize.x, listSize.y);
		
		// the rect that has the entire rows (that can be scrolled through)
		Rect scrollerRect = new Rect(0, 0, rowSize.x, numRows*rowSize.y);
		
		// begin the scroll view and return a new scroll pos
		scrollPosition = GUI.BeginScrollView(listRect, scrollPosition, scrollerRect, false, false);
		
		// I'll use this as I lay out the rows (y changes only)
		Rect cellRect = new Rect(0, 0, rowSize.x, rowSize.y);
		
		// go through all the rows and draw them
		for (int j=0; j < numRows; j++)
		{
			// Only draw the row if visible
			if (cellRect.yMax >= scrollPosition.y && cellRect.yMin <= scrollPosition.y + listRect.height)
			{				
				bool selectClicked = false;
				string nullString = string.Empty;
				
				// different style if this row is selected
				if(j == selected)
				{
					// draw the full cell
					DoRow(cellRect.y, j);
					
					// nullify the string and use a selected row style
					selectClicked = GUI.Button(cellRect, nullString, rowSelectedStyle);
					Debug.Log("Player mouse-clicked on row " + j);
				}
				else
				{
					// draw row
					DoRow(cellRect.y, j);
						
					// use blank button 
					selectClicked= GUI.Button(cellRect, nullString);
				}
				
				if(selectClicked)
				{
					if(Application.platform != RuntimePlatform.IPhonePlayer)
					{
						Debug.Log("Player mouse-clicked on row " + j);
					}
				}
			}
			
			// go to next y-position
			cellRect.y += rowSize.y;
		}
		
		// finish scroll view
		GUI.EndScrollView();
	}
	
	// Convert a touch position to a cell index
	int TouchToRowIndex(Vector2 touchPos)
	{
		// Touch y counts up from the bottom of the screen, while GUI y counts down from the top.
		float yPos = Screen.height - touchPos.y;	// flip y axis
		
		// manipulate the touch to account for other things
		yPos += scrollPosition.y;
		yPos -= windowRect.y;
		yPos -= listMargin.y;
		
		// Truncation maps a y to its row. For example, yPos 200 with rows 90 high gives row 2.
		int row = (int)(yPos/rowSize.y);
			
		// bring it back into range.
		row = Mathf.Min(row, numRows - 1);
		
		return row;
	}
	
	// check whether a touch is contained within the list area
	bool IsTouchInsideList(Vector2 touchPos)
	{
		// flip the y
		Vector2 normTouchPos = new Vector2(touchPos.x, Screen.height - touchPos.y);
		
		// get rect containing the visible window area
		Rect visibleWindow = new Rect(listMargin.x + windowRect.x, listMargin.y + windowRect.y, listSize.x, listSize.y);
		
		// return whether the rect contains the position of the touch
		return visibleWindow.Contains(normTouchPos);
	}
	
	// function that displays a league row
	void DoRow(float rowOffset, int row)
	{
		// get the league data for this row
		PLLeagueDataObject.PLLeagueData thisLeagueData = leagues[row];
		
		// The background is drawn before the label so the text stays on top.
		GUI.DrawTexture(PLScreenFunctions.PLScreenHelper.PLRectRow(0, 0, 400, 90, rowOffset), rowBGTexture);
        
        // League name
        GUI.skin.label.normal.textColor = Color.white;
        GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(17);
        GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(25, 25, 400, 70, rowOffset), thisLeagueData.name);
        
        // reset label style
        GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(14);
        // The skin's label settings are shared by everything drawn after this row, so size and
        // colour go back to 14 and black.
        GUI.skin.label.normal.textColor = Color.black;
        
		// button to view league
		if (GUI.Button(PLScreenFunctions.PLScreenHelper.PLRectRow(0, 0, 400, 90, rowOffset), string.Empty)) 
		{
			// print debug message
			Debug.Log("Player mouse-clicked on row " + row);
			
			// Id and name are stored on the manager before the fetch, which reads trLeague
			// together with the stored ranking, order and direction.
			plManager.trLeague = thisLeagueData.id;	
			plManager.trLeagueName = thisLeagueData.name;	
			plManager.RetrieveTournamentGames(plManager.trLeague, plManager.trRanking, plManager.trOrder, plManager.trAsc);
			// Switch screens: the player table is shown and this league list is hidden.
			trTableGO.SetActive(true);
			GameObject.FindGameObjectWithTag("TRLeagueTable").SetActive(false);
		}
	}
}
