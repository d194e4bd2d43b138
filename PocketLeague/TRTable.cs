using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Scrolling IMGUI table of the selected league's players, one row per game showing the guest's
/// stats. It draws only while the manager's isTournamentGames flag is set, and ExecuteInEditMode
/// runs it in the editor too.
/// </summary>
[ExecuteInEditMode()]
public class TRTable : MonoBehaviour
{
	// export some settings
	public GUISkin optionsSkin;
	public GUIStyle rowSelectedStyle;
	public Texture2D gemTexture;
	public Texture2D rowBGTexture;
	public Texture2D rowUserBGTexture;
	
	public float xPosition;
	public float yPosition;
	public float tableWidth;
	public float tableHeight;
	
	// the world position of this gui
	private Vector3 screenPosition;
	
	// list of games
	public List<PLGameDataObject.PLGameData> tournamentGames;
	private PLPlayerDataObject.PLPlayerData currentUser;
	
	// retrieve global variables
	private PLManager plManager;

	// record which row the mouse clicked on
	private int selected = -1;
	
	// scroll-related
	private float scrollVelocity;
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

	/// <summary>
	/// Rows are 80 narrower than tableWidth and 120 high, in the helper's scaled units.
	/// </summary>
	private void Awake()
	{
		// retrieve the manager class
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
		
		// store cell sizes
		rowSize = new Vector2(PLScreenFunctions.PLScreenHelper.PLWidth(tableWidth - 80), PLScreenFunctions.PLScreenHelper.PLHeight(120));

		// store window rect
		windowRect = PLScreenFunctions.PLScreenHelper.PLRect(185, 298, 1550, 600);
	}
	
	/// <summary>
	/// The current user is read on every enable, so the highlighted row follows a change of user
	/// between visits. DoRow needs it set before drawing.
	/// </summary>
	private void OnEnable()
	{
		// set current user
		currentUser = plManager.CurrentUser();
	}
	
	private void Update()
	{	
		// Zero or several fingers clear the selection and let any fling run out. Only exactly one
		// finger scrolls or selects.
		if(Input.touchCount != 1) 
		{
			selected = -1;
				
			// Return to bounds
			if (scrollVelocity != 0.0f)
			{
				// Fraction of the inertia time used since release. For example, 0.375 s into 0.75
				// s gives t = 0.5, half the release velocity.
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
				// Lerp clamps t, so after the full duration the frame velocity is already zero.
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
		
		
		// A press inside the list picks its row and halts any running fling.
		if(touch.phase == TouchPhase.Began && touchInList)
		{
			selected = TouchToRowIndex(touch.position);
			scrollVelocity = 0;
		}
		else if(touch.phase == TouchPhase.Canceled || !touchInList)
		{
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
				// Note: Time.deltaTime can not be used since the loop
				// doesn't get called when you have stopped touching.
				if(Mathf.Abs(touch.deltaPosition.y) >= 10)
				{
					// Only a release that moved 10 or more pixels in its last frame starts a
					// fling. For example, 30 pixels over 0.02 s gives 1500 pixels/s, truncated to
					// a whole number.
					scrollVelocity = (int)(touch.deltaPosition.y/touch.deltaTime); // Gets velocity in pixels/sec.
				}
					
				// The fade is timed from this moment, so inertia begins at full velocity.
				timeTouchPhaseEnded = Time.time;
			}
		}
	}
	
	void OnGUI()
	{
		if(plManager.isTournamentGames)
		{	
			// set screen position
			screenPosition = plManager.plCamera.WorldToScreenPoint(transform.position);
			screenPosition.x -= Screen.width/2;
			screenPosition.y -= Screen.height/2;
			
			// make sure the correct skin is being used
			GUI.skin = optionsSkin;
			
			// Label and button sizes are set before the window opens, so the first row starts from
			// 14.
			GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(14);
			GUI.skin.button.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(14);
			
			// set list size
			listSize = new Vector2(windowRect.width, windowRect.height);
			
			// get the list of games to display
			tournamentGames = plManager.tournamentGames;
			// Refreshed on every GUI pass, so Update and DoWindow both see the current row count.
			numRows = tournamentGames != null ? tournamentGames.Count : 0;
			
			if(tournamentGames != null)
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
		
		// Truncation maps a y to its row. For example, yPos 250 with rows 120 high gives row 2.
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

	
	// function that displays a player row
	void DoRow(float rowOffset, int row)
	{
		// get the game data for this row
		PLGameDataObject.PLGameData thisGame = tournamentGames[row];
		
		// Set again for every row because the skin is shared by all GUI drawing.
		GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(14);
		GUI.skin.button.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(14);
		
		// The row whose guest is the current user gets its own background.
		if(thisGame.guest.id == currentUser.id)
		{
			GUI.DrawTexture(PLScreenFunctions.PLScreenHelper.PLRectRow(0, 0, 1550, 120, rowOffset), rowUserBGTexture);
		}
		else
		{
			GUI.DrawTexture(PLScreenFunctions.PLScreenHelper.PLRectRow(0, 0, 1550, 120, rowOffset), rowBGTexture);
		}
		
		// Show rank
		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(47, 30, 500, 100, rowOffset), thisGame.guest.pos.ToString());
		
		// display name
		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(230, 30, 300, 100, rowOffset), thisGame.guest.name);
		
		// Show overall level rank
		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(560, 30, 500, 100, rowOffset), "LVL " + thisGame.guest.level.ToString());	

		// Show rec
		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(790, 30, 500, 100, rowOffset), thisGame.guest.record);	
		
		// Show game count rank
		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(1146, 30, 200, 100, rowOffset), thisGame.guest.gameCount.ToString());	
		
		// Show win count rank
		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(1284, 30, 200, 100, rowOffset), thisGame.guest.winCount.ToString());	
		
		// Show lose count rank
		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(1415, 30, 200, 100, rowOffset), thisGame.guest.loseCount.ToString());
		
		// when this button is clicked, show the versus screen
		if (GUI.Button(PLScreenFunctions.PLScreenHelper.PLRectRow(0, 0, 1550, 120, rowOffset), string.Empty)) 
		{
			// print debug message
			Debug.Log("Player mouse-clicked on row " + row);
			// "Tournament" is the same string VSBackButton matches to return to the tournament
			// screen.
			plManager.ShowVersusScreen(thisGame, null,null,null,null, "Tournament");
		}
	}
}
