/*
 * Draws the scrollable list of incoming games in an IMGUI window and drives it by touch. Update
 * picks the gem icon from the stored membership flag, handles one-finger selection and dragging,
 * and runs a fading inertia scroll after a flick. OnGUI reads the list from PLManager each frame,
 * and DoWindow draws the visible rows through DoRow. The touch code and BeginScrollView both write
 * scrollPosition. Tapping a row opens the versus screen for that game.
 */
using UnityEngine;
using PLGameDataObject;
using System.Collections.Generic;
using PLPlayerDataObject;
using System;

using PLScreenFunctions;

[ExecuteInEditMode]
public class INTable : MonoBehaviour {
	public GUISkin optionsSkin;
	public GUIStyle rowSelectedStyle;
	private Texture2D gemTexture;
	public Texture2D rowBGTexture;
	
	public float xPosition;
	public float yPosition;
	public float tableWidth;
	public float tableHeight;
	private Vector3 screenPosition;
	
	private int selected = -1;
	
	public List<PLGameData> incomingGames;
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
		
		// Sizes are fixed once here from tableWidth and the helper's scaling.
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

		if(Input.touchCount != 1)
		{
			selected = -1;
			
			if(scrollVelocity != 0.0f)
			{
				// t runs from 0 at release to 1 after inertiaDuration; with 0.75 s, at 0.375 s
				// frameVelocity is half of scrollVelocity.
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
		// branch and starts no inertia.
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
			// Only a tap reaches this branch, because Moved resets selected; a drag falls through
			// to the inertia branch.
			Debug.Log("Player selected row " + selected);
		}
		else if (touch.phase == TouchPhase.Ended)
		{
			// A release that moved 10 or more pixels in its last frame starts the inertia.
			if (Mathf.Abs(touch.deltaPosition.y) >= 10)
			{
				// This is pixels per second of the last frame, truncated: 30 px over 0.02 s gives
				// 1500.
				scrollVelocity = (int)(touch.deltaPosition.y/touch.deltaTime);
			}
			timeTouchPhaseEnded = Time.time;
		}
	}
	
	void OnGUI()
	{
		if(plManager.isIncomingGames)
		{
			screenPosition = plManager.plCamera.WorldToScreenPoint(transform.position);
		
			screenPosition.x -= Screen.width/2f;
			screenPosition.y -= Screen.height/2f;
		
			GUI.skin = optionsSkin;
			
			GUI.skin.label.fontSize = PLScreenHelper.FontSize(14);
			GUI.skin.button.fontSize = PLScreenHelper.FontSize(14);
		
			listSize = new Vector2(windowRect.width, windowRect.height);
		
		
			incomingGames = plManager.incomingGames;
			// A null list gives zero rows and no window, and the scroll bounds and row mapping use
			// this count.
			numRows = incomingGames != null ? incomingGames.Count : 0;
		
			if(incomingGames != null)
			{
				GUI.Window(0, windowRect, DoWindow, string.Empty);
			}
		
		}
	}
	
	void DoWindow(int windowID)
	{
		Rect listRect = new Rect(listMargin.x, listMargin.y, listSize.x, listSize.y);
		Rect scrollViewRect = new Rect(0, 0, rowSize.x, numRows*rowSize.y);
	
		scrollPosition = GUI.BeginScrollView(listRect, scrollPosition, scrollViewRect, false, false);
		Rect nextRowRect = new Rect(0, 0, rowSize.x, rowSize.y);
	
		for(int i = 0; i < numRows; i++)
		{
			// Only rows overlapping the visible band are drawn. With a scroll of 250 and a height
			// of 600, rows 2 to 7 qualify at 120 per row.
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
		// Flips the bottom-up touch y into GUI space and shifts it into content space. Example:
		// height 1080, touch 500, scroll 100, top 300, margin 20 give 360, which is row 3.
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
		PLGameData game = incomingGames[row];
		
		GUI.DrawTexture(PLScreenHelper.PLRectRow(0f, 0f, 1550f, 120f, rowOffset), rowBGTexture);
		
		GUI.Label(PLScreenHelper.PLRectRow(172f, 30f, 500f, 100f, rowOffset), game.host.name);
		
		GUI.Label(PLScreenHelper.PLRectRow(634f, 30f, 500f, 100f, rowOffset), "LVL " + game.host.level.ToString());
		
		GUI.DrawTexture(PLScreenHelper.PLRectRow(1104f, 30f, 80f, 80f, rowOffset), gemTexture);
		GUI.Label(PLScreenHelper.PLRectRow(1208f, 30f, 500f, 100f, rowOffset), game.game.gems.ToString());
		
		// An invisible button over the whole row opens the versus screen, passing this game in the
		// first slot with the mode Incoming.
		if(GUI.Button(PLScreenHelper.PLRectRow(0f, 0f, 1550f, 120f, rowOffset), String.Empty))
		{
			Debug.Log("Player mouse-clicked on row " + row);
	
			plManager.ShowVersusScreen(game, null, null, null, null, "Incoming");
		}
	}
}
