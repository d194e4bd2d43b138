/*
 * Draws the scrollable game history list in an IMGUI window and handles touch scrolling for it.
 * Update reads the stored membership flag to pick the gem icon. It also tracks one-finger touches
 * for row selection and dragging, and runs a fading inertia scroll after a flick. OnGUI pulls the
 * list from PLManager each frame, and DoWindow draws only the rows in view through DoRow. The
 * touch code and BeginScrollView both write scrollPosition, so the two paths share one scroll
 * offset.
 */
using UnityEngine;
using PLHistoryDataObject;
using System.Collections.Generic;
using PLPlayerDataObject;
using System;

using PLScreenFunctions;

/// <summary>
/// Awake, Update and OnGUI also run in the editor, so the PLManager tag lookup is needed there too.
/// </summary>
[ExecuteInEditMode]
public class HSTable : MonoBehaviour {
	public GUISkin optionsSkin;
	public GUIStyle rowSelectedStyle;
	private Texture2D gemTexture;
	public Texture2D rowBGTexture;
	public Texture2D challengeRowBGTexture;
	
	public float xPosition;
	public float yPosition;
	public float tableWidth;
	public float tableHeight;
	private Vector3 screenPosition;
	
	private int selected = -1;
	
	public List<PLHistoryData> historyGames;
	private PLPlayerData currentUser;
	
	private PLManager plManager;
	private float scrollVelocity = 0.0f;
	private float timeTouchPhaseEnded = 0.0f;
	public float inertiaDuration = 0.75f;
	public Vector2 scrollPosition;
	private int numRows;
	private Vector2 rowSize;
	public Vector2 windowMargin;
	public Vector2 listMargin;
	private Rect windowRect;
	private Vector2 listSize;

	void Awake()
	{
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
		
		// Row and window sizes are computed once here from tableWidth and the helper's scaling, so
		// later changes to tableWidth do not reach the rows.
		rowSize = new Vector2(PLScreenHelper.PLWidth(tableWidth-80), PLScreenHelper.PLHeight(120f));
		windowRect = PLScreenHelper.PLRect(185f, 298f, 1550f, 600f);
		
	}
	

	
	void Update () {
		// bool.Parse accepts only true or false, in any letter case, and throws on any other
		// stored text.
		bool isMember = bool.Parse(PlayerPrefs.GetString("_isMember"));
		if(!isMember)
		{
			gemTexture = plManager.gemNonMemberTexture;
		}
		else
		{
			gemTexture = plManager.gemGrade1Texture;
		}
		
		currentUser = PLPlayerDataHelper.CurrentUser();
		
		// With zero fingers or several fingers down, the selection is cleared and only the inertia
		// scroll runs.
		if(Input.touchCount != 1)
		{
			selected = -1;
			
			if(scrollVelocity != 0.0f)
			{
				// t goes from 0 at release to 1 after inertiaDuration. With 0.75 s, at 0.375 s
				// after release frameVelocity is half of scrollVelocity.
				float t = (Time.time - timeTouchPhaseEnded)/inertiaDuration;
				
				// At or past either end of the content, the velocity is negated so the list heads
				// back inward.
				if (scrollPosition.y <= 0 || scrollPosition.y >= numRows*rowSize.y - listSize.y)
					scrollVelocity = -scrollVelocity;
				
				float frameVelocity = Mathf.Lerp(scrollVelocity, 0, t);
				scrollPosition.y += frameVelocity * Time.deltaTime; 
				
				if(t >= 1.0f)
					scrollVelocity = 0.0f;
			}
			return;
		}
		
		Touch touch = Input.touches[0];
		bool isTouchInsideList = IsTouchInsideList(touch.position);
		
		// Branch order matters here: an Ended touch outside the list is caught by the second
		// branch, so it starts no inertia.
		if(touch.phase == TouchPhase.Began && isTouchInsideList)
		{
			selected = TouchToRowIndex(touch.position);
			scrollVelocity = 0.0f;
		}
		else if(touch.phase == TouchPhase.Canceled || !isTouchInsideList)
		{
			selected = -1;
		}
		else if(touch.phase == TouchPhase.Moved && isTouchInsideList)
		{
			selected = -1;
			// deltaPosition.y grows upward while GUI y grows downward, so with a positive
			// tableScrollOffset an upward drag shows later rows.
			scrollPosition.y += touch.deltaPosition.y * plManager.tableScrollOffset;
		}
		else if(touch.phase == TouchPhase.Ended && selected > -1 && isTouchInsideList)
		{
			// Only a tap reaches this branch, because Moved resets selected. A drag falls through
			// to the inertia branch below.
			Debug.Log("Player selected row " + selected);
		}
		else if (touch.phase == TouchPhase.Ended)
		{
			// A release that moved 10 or more pixels in its last frame starts the inertia.
			if (Mathf.Abs(touch.deltaPosition.y) >= 10)
			{
				// This is the last frame's speed in pixels per second, truncated: 30 px over 0.02
				// s gives 1500.
				scrollVelocity = (int)(touch.deltaPosition.y/touch.deltaTime);
			}
			timeTouchPhaseEnded = Time.time;
		}
	}
	
	void OnGUI()
	{
		// Nothing is drawn unless PLManager has history mode switched on.
		if(plManager.isHistoryGames)
		{
			screenPosition = plManager.plCamera.WorldToScreenPoint(transform.position);
		
			screenPosition.x -= Screen.width/2f;
			screenPosition.y -= Screen.height/2f;
		
			GUI.skin = optionsSkin;
			
			GUI.skin.label.fontSize = PLScreenHelper.FontSize(14);
			GUI.skin.button.fontSize = PLScreenHelper.FontSize(14);
		
			listSize = new Vector2(windowRect.width, windowRect.height);
		
		
			historyGames = plManager.historyGames;
			// A null list gives zero rows and no window. Update's scroll bounds and
			// TouchToRowIndex rely on this count.
			numRows = historyGames != null ? historyGames.Count : 0;
		
			if(historyGames != null)
			{
				GUI.Window(0, windowRect, DoWindow, string.Empty);
			}
		}
	}
	
	void DoWindow(int windowID)
	{
		Rect listRect = new Rect(listMargin.x, listMargin.y, listSize.x, listSize.y);
		// Content height is the row count times the row height; for example, 10 rows of 120 give
		// 1200.
		Rect scrollViewRect = new Rect(0, 0, rowSize.x, numRows*rowSize.y);
	
		scrollPosition = GUI.BeginScrollView(listRect, scrollPosition, scrollViewRect, false, false);
		Rect nextRowRect = new Rect(0, 0, rowSize.x, rowSize.y);
	
		for(int i = 0; i < numRows; i++)
		{
			// Only rows that overlap the visible band are drawn. With a scroll of 250 and a height
			// of 600, rows 2 to 7 (y from 240 to 840) qualify.
			if(nextRowRect.yMax >= scrollPosition.y && nextRowRect.yMin <= scrollPosition.y + listRect.height)
			{
				bool isRowButtonPressed = false;
			
				string emptyString = String.Empty;
			
			
				if(i == selected)
				{
					DoRow(nextRowRect.y, i);
					isRowButtonPressed = GUI.Button(nextRowRect, emptyString, rowSelectedStyle);
				
					Debug.Log("Player mouse-clicked on row " + i);
				}				
				else
				{
					DoRow(nextRowRect.y, i);
					isRowButtonPressed = GUI.Button(nextRowRect, emptyString);
				}
				
			
				if(isRowButtonPressed)
				{
					if(Application.platform != RuntimePlatform.IPhonePlayer)
					{
						Debug.Log("Player mouse-clicked on row " + i);
					}
				}				
			}
		
			// The offset advances for every row, drawn or not, so each row stays at its index
			// times the row height.
			nextRowRect.y += rowSize.y;	
		}

		GUI.EndScrollView();
	}
	
	private int TouchToRowIndex(Vector2 touchPos)
	{
		// Touch y counts from the bottom, so it is flipped into GUI space and then moved into
		// content space. Example: height 1080, touch 500, scroll 100, window top 300, margin 20
		// give 360, which is row 3 at 120 per row.
		float y = Screen.height - touchPos.y;
		y += scrollPosition.y;
		y -= windowRect.y;
		y -= listMargin.y;
		
		int index = (int)(y / rowSize.y);
		
		// The index is capped at the last row; with no rows this gives -1, the no-selection value.
		index = Mathf.Min(index, numRows - 1);
		return index;
	}
	
	private bool IsTouchInsideList(Vector2 touchPos)
	{
		Vector2 listPoint = new Vector2(touchPos.x, Screen.height - touchPos.y);
		// listSize is set only in OnGUI, so before then this rect is empty and no touch counts as
		// inside.
		Rect listRect = new Rect(listMargin.x + windowRect.x, listMargin.y + windowRect.y, listSize.x, listSize.y);
		
		return listRect.Contains(listPoint);
	}
	
	void DoRow(float rowOffset, int row)
	{
		PLHistoryData historyGame = historyGames[row];
		
		// Tournament rows show the game name, and PVP rows show the other player: the guest when
		// the current user is the host, otherwise the host. Any other type gets no background and
		// no name.
		if(historyGame.game.type == "TOURNAMENT")
		{
			GUI.DrawTexture(PLScreenHelper.PLRectRow(0f, 0f, 1550f, 120f, rowOffset), challengeRowBGTexture);
			
			GUI.Label(PLScreenHelper.PLRectRow(350f, 30f, 400f, 100f, rowOffset), historyGame.game.name);
		}
		else if(historyGame.game.type == "PVP")
		{
			if(currentUser.id == historyGame.host.id)
			{
				GUI.DrawTexture(PLScreenHelper.PLRectRow(0f, 0f, 1550f, 120f, rowOffset), rowBGTexture);
				
				GUI.Label(PLScreenHelper.PLRectRow(350f, 30f, 400f, 100f, rowOffset), historyGame.guest.name);
			}
			else
			{
				GUI.DrawTexture(PLScreenHelper.PLRectRow(0f, 0f, 1550f, 120f, rowOffset), rowBGTexture);
				
				GUI.Label(PLScreenHelper.PLRectRow(350f, 30f, 400f, 100f, rowOffset), historyGame.host.name);	
			}
		}
		
		// Date, gem icon, gem count and status are drawn for every game type.
		GUI.Label(PLScreenHelper.PLRectRow(40f, 30f, 500f, 100f, rowOffset), string.Format("{0:dd-MM-yy}", historyGame.game.date));
		
		GUI.DrawTexture(PLScreenHelper.PLRectRow(800f, 20f, 80f, 80f, rowOffset), gemTexture);
		GUI.Label(PLScreenHelper.PLRectRow(950f, 30f, 500f, 100f, rowOffset), historyGame.game.gems.ToString());
		
		GUI.Label(PLScreenHelper.PLRectRow(1200f, 30f, 500f, 100f, rowOffset), historyGame.game.status);
		
		// An invisible button over the whole row opens the versus screen with a mode string chosen
		// by game type; other types open nothing.
		if(GUI.Button(PLScreenHelper.PLRectRow(0f, 0f, 1550f, 120f, rowOffset), String.Empty))
		{
			Debug.Log("Player mouse-clicked on row " + row);
			
			if(historyGame.game.type == "TOURNAMENT")
			{
				plManager.ShowVersusScreen(null, historyGame, null, null, null, "HistoryGroupChallenge");
			}
			else if(historyGame.game.type == "PVP")
			{
				plManager.ShowVersusScreen(null, historyGame, null, null, null, "HistoryPVP");
			}
		}
	}
}
