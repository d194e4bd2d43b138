/*
 * Draws the gem stock held by PLManager as a scrollable list of rows inside an IMGUI window, and
 * drives the list's scrolling and row selection from single-finger touches. OnGUI refreshes
 * gemsStock, numRows and listSize from the manager on each GUI pass, and Update reads them for hit
 * tests and scroll bounds, so touch handling works off the last drawn frame. DoWindow lays the
 * rows out in a scroll view and passes each visible row to DoRow, which draws its name, icon and
 * amount. A flick sets a velocity that Update eases to zero over inertiaDuration seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using PLGemsDataObject;

[ExecuteInEditMode]
public class SKTable : MonoBehaviour 
{
	public GUISkin optionsSkin;
	public GUIStyle rowSelectedStyle;
	public Texture2D rowBGTexture;
	
	public float xPosition;
	public float yPosition;
	
	public float tableWidth;
	public float tableHeight;
	
	Vector3 screenPosition;
		
	// data for this view
	public List<PLGemsDataObject.PLGemsData>gemsStock;
	PLPlayerDataObject.PLPlayerData currentUser;
	
	// the manager for this scene
	PLManager plManager;
	
	/// <summary>
	/// Index of the row under a held finger, or -1 when there is none; it is cleared when the touch
	/// moves, leaves the list or lifts.
	/// </summary>
	int selected = -1;

	public float inertiaDuration = 0.75f;
	float scrollVelocity;
	float timeTouchPhaseEnded;
	
	public Vector2 scrollPosition;
	
	int numRows;
	
	Vector2 rowSize;
	
	public Vector2 windowMargin;
	public Vector2 listMargin;
	Rect windowRect;
	Vector2 listSize;
	
	void Awake()
	{
		// required references
    	plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
    	
		rowSize = new Vector2(PLScreenFunctions.PLScreenHelper.PLWidth(tableWidth - 80), PLScreenFunctions.PLScreenHelper.PLHeight(120));
		windowRect = PLScreenFunctions.PLScreenHelper.PLRect(185, 298, 1550, 600);
	}
	
	void Update()
	{
        if (Input.touchCount != 1)
        {
            selected = -1;

            if (scrollVelocity != 0.0f)
            {
                // Fraction of the inertia time spent since release. With the default 0.75 s, t is
                // 0.5 at 0.375 s after release, so the step below moves at half the release
                // velocity; Lerp holds the velocity at zero once t passes 1.
                float t = (Time.time - timeTouchPhaseEnded) / inertiaDuration;

				// At or beyond either end of the content the velocity flips sign, so the list
				// heads back; the far end is total row height minus the visible height.
				if (scrollPosition.y <= 0 || scrollPosition.y >= (numRows * rowSize.y - listSize.y))
				{
					scrollVelocity = -scrollVelocity;
				}
                // Slow down over time
                float frameVelocity = Mathf.Lerp(scrollVelocity, 0, t);
                scrollPosition.y += frameVelocity * Time.deltaTime * 1;

                if (t >= 1.0f)
                    scrollVelocity = 0.0f;
            }

            return;
        }

        Touch touch = Input.touches[0];
        bool insideList = IsTouchInsideList(touch.position);
        // Process the first touch if ...
        if (touch.phase == TouchPhase.Began && insideList)
        {
            selected = TouchToRowIndex(touch.position);
            scrollVelocity = 0.0f;
        }
        else if (touch.phase == TouchPhase.Canceled || !insideList)
        {
            selected = -1;
        }
        else if (touch.phase == TouchPhase.Moved && insideList)
        {
            selected = -1;
            // Dragging scrolls by the finger's frame delta times the manager's tableScrollOffset.
            // It also clears the selection, so a drag never counts as a row pick.
            scrollPosition.y += touch.deltaPosition.y * plManager.tableScrollOffset;    // scroll speed adjust
        }
        else if (touch.phase == TouchPhase.Ended && selected > -1 && insideList)
        {
            Debug.Log("Player selected row " + selected.ToString());
        }
        else if (touch.phase == TouchPhase.Ended)
        {
            // A release that moved 10 or more pixels in its last frame starts the inertia.
            if (Mathf.Abs(touch.deltaPosition.y) >= 10)
            {
                // Only a release inside the list with no held row reaches this branch, which is
                // the end of a drag, because touches outside take an earlier branch. Example: 30
                // px in a 0.02 s frame gives 1500, truncated to a whole number.
                scrollVelocity = (int)(touch.deltaPosition.y/touch.deltaTime);
            }
            timeTouchPhaseEnded = Time.time;
        }
	}
	
	void OnGUI()
	{
		// Unless the manager is in its gem stock state, nothing is drawn and the cached list
		// values are not refreshed.
		if (plManager.isGemsStock)
		{
			screenPosition = plManager.plCamera.WorldToScreenPoint(transform.position);
			screenPosition.x -= Screen.width / 2f;
			screenPosition.y -= Screen.height / 2f;
			
			GUI.skin = optionsSkin;
        	GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(14);	
			GUI.skin.button.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(14);
		
			listSize = new Vector2(windowRect.width, windowRect.height);
		
			gemsStock = plManager.gemsStock;
			
			// A null stock gives zero rows, so Update's scroll bounds and row lookup still work
			// when there is no list.
			numRows = gemsStock != null ? gemsStock.Count : 0;
		
			if (gemsStock != null)
				GUI.Window(0, windowRect, DoWindow, string.Empty);
		}
	}
	
	void DoWindow(int windowID)
	{
		Rect listRect = new Rect(listMargin.x, listMargin.y, listSize.x, listSize.y);
		Rect contentRect = new Rect(0, 0, rowSize.x, numRows * rowSize.y);
			
		// BeginScrollView returns the position after its own input, so GUI scrolling and touch
		// scrolling both write the same scrollPosition.
		scrollPosition = GUI.BeginScrollView(listRect, scrollPosition, contentRect);
		
		Rect rowRect = new Rect(0.0f, 0.0f, rowSize.x, rowSize.y);
			
		for (int i=0; i<numRows; i++)
		{
			// only display the cell if its visible
			if (rowRect.yMax >= scrollPosition.y && rowRect.yMin <= (scrollPosition.y + listRect.height))
			{ 
				bool pressed = false;
				string displayText = string.Empty;
				
				if (i == selected)
				{
					// The row content is drawn first, so the button drawn with rowSelectedStyle
					// paints over it to show the held state.
					DoRow(rowRect.y, i);
					
					// do a button and get it to register if its its pressed
					pressed = GUI.Button(rowRect, displayText, rowSelectedStyle);
					Debug.Log("Player mouse-clicked on row " + i.ToString());
				}
				else
				{
					DoRow(rowRect.y, i);
					
					pressed = GUI.Button(rowRect, displayText);
				}
			
				// Handle selection
				if (pressed)
				{
					if (Application.platform != RuntimePlatform.IPhonePlayer)
						Debug.Log("Player mouse-clicked on row " + i.ToString());
				}
			}
			
			// Rows advance even when skipped, so each row keeps its place. With 120-high rows, a
			// scroll of 300 and a 600-high view, rows 2 to 7 are drawn, and rows 0, 1 and 8 onward
			// are not.
			rowRect.y += rowSize.y;
		}
		
		GUI.EndScrollView();
	}
	

    int TouchToRowIndex(Vector2 touchPos)
    {
        // Touch y counts up from the screen bottom while GUI y counts down, so it is flipped. It
        // is then moved into content space by adding the scroll offset and removing the window and
        // margin offsets.
        float pos = Screen.height - touchPos.y;
        pos += scrollPosition.y;
        pos -= windowRect.y;
        pos -= listMargin.y;

        int index = (int)(pos / rowSize.y);
        // Example: a content position of 480 with 120-high rows gives row 4. The clamp keeps taps
        // below the last row on that row, and with no rows it yields -1, meaning no selection.
        index = Mathf.Min(index, numRows - 1);

        return index;
    }

    bool IsTouchInsideList(Vector2 touchPos)
    {
        Vector2 pos = new Vector2(touchPos.x, Screen.height - touchPos.y);

        Rect listRect = new Rect(listMargin.x + windowRect.x, listMargin.y + windowRect.y, listSize.x, listSize.y);
        return listRect.Contains(pos);
    }
	
	void DoRow(float rowOffset, int row)
	{	
		PLGemsDataObject.PLGemsData currentGem = gemsStock[row];
		
		// The membership flag is stored as text, so bool.Parse throws if it is missing or is not a
		// boolean word.
		bool isMember = bool.Parse(PlayerPrefs.GetString("_isMember"));
		
		// draw row background	1550 x 120
		GUI.DrawTexture(PLScreenFunctions.PLScreenHelper.PLRectRow(0, 0, 1550, 120, rowOffset), rowBGTexture);
		
		
		// draw gem names
		string gemName = string.Empty;
		
		// Row 0 is always shown as coins, whatever its data. Other rows show the member name with
		// the item's grade, or one shared non-member name.
		if (row == 0)
		{
			gemName = "COINS";		
		}
		else
		{
			if (isMember)
			{
				gemName = plManager.gemMemberName + " " + currentGem.grade;
			}
			else
			{
				gemName = plManager.gemNonMemberName;
			}
		}
		
		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(313, 30, 500, 100, rowOffset), gemName);
		
		

		// draw gem icons
		Texture2D currentTexture = plManager.coinTexture;
		
		// Row 1's icon depends on membership, and rows 2 to 6 step down from grade 5 to grade 1.
		// Any later row keeps the coin texture set above.
		switch (row)
		{
			case 0:
				currentTexture = plManager.coinTexture;
				break;
			case 1:
				if (isMember)
				{
					currentTexture = plManager.gemGrade6Texture;
				}
				else
				{
					currentTexture = plManager.gemNonMemberTexture;
				}
				break;
			case 2:
				currentTexture = plManager.gemGrade5Texture;
				break;
			case 3:
				currentTexture = plManager.gemGrade4Texture;
				break;
			case 4:
				currentTexture = plManager.gemGrade3Texture;
				break;
			case 5:
				currentTexture = plManager.gemGrade2Texture;
				break;
			case 6:
				currentTexture = plManager.gemGrade1Texture;
				break;
			default:
				break;
		}
		
		GUI.DrawTexture(PLScreenFunctions.PLScreenHelper.PLRectRow(573, 20, 80, 80, rowOffset), currentTexture);		
		
		
		// draw gem quantity
		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(1021, 31, 500, 100, rowOffset), currentGem.amount.ToString());
		
		
		// shows pressed state.   this is a invisible button that covers the entire width of the row
		if (GUI.Button(PLScreenFunctions.PLScreenHelper.PLRectRow(0, 0, 1550, 120, rowOffset), string.Empty))
			Debug.Log("Player mouse-clicked on row " + row.ToString());
	}
	
	
}
