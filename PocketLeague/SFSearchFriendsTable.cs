/*
 * Displays PLManager's searchFriendsPlayers as a scrollable list inside an IMGUI window. Each row
 * shows a background, avatar, name, ranking and level, and clicking a row opens the versus screen.
 * OnGUI draws only while the manager's isSearchFriendsPlayers flag is set, and refreshes the list
 * and numRows each pass. Update handles single-finger touches to select rows, drag-scroll and
 * coast after release. It uses numRows and listSize from the most recent OnGUI. Row and window
 * sizes are fixed in Awake from the 1920×1080 canvas.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Update and OnGUI also run in the editor, where Awake still needs an object tagged "PLManager".
/// </summary>
[ ExecuteInEditMode ()]

public class SFSearchFriendsTable : MonoBehaviour
{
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

    public List<PLPlayerDataObject.PLPlayerData> searchFriendsPlayers;
    private PLPlayerDataObject.PLPlayerData currentUser;
    
    private PLManager plManager;
    
    private float scrollVelocity;
    private float timeTouchPhaseEnded;
    /// <summary>
    /// Written both by touch handling in Update and by BeginScrollView in DoWindow.
    /// </summary>
    public Vector2 scrollPosition;

    /// <summary>
    /// -1 means no row is selected.
    /// </summary>
    private int selected = -1;
    private int numRows;
    
    private Vector2 rowSize;
    public Vector2 windowMargin;
    public Vector2 listMargin;
    
    /// <summary>
    /// Seconds over which the release velocity decays to zero.
    /// </summary>
    public float inertiaDuration = 0.75f;
    
    private Rect windowRect;

    private Vector2 listSize;

    void Awake () {
    	plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
        // Row width is tableWidth minus 80 canvas units, and row height is 120 canvas units. With
        // tableWidth 1550 on a 1920-wide screen, rows are 1470×120 px.
        rowSize = new Vector2(PLScreenFunctions.PLScreenHelper.PLWidth(tableWidth -  80.0f),
        						PLScreenFunctions.PLScreenHelper.PLHeight(120.0f));
        						
        // The window is placed at canvas (185, 298) with size 1550×600, scaled and vertically
        // centred by PLRect.
        windowRect = PLScreenFunctions.PLScreenHelper.PLRect(185.0f, 298.0f,
        														  1550.0f, 600.0f);
    }

    void Update ()
    {
        if (Input.touchCount != 1)
        {
            //no single finger is touching the screen, deselect everything
            selected = -1;

            // t runs from 0 to 1 over inertiaDuration after release, and the speed lerps toward
            // zero. For example, at 900 px/s with t = 0.5 the frame speed is 450 px/s, which moves
            // 7.5 px in a 60 fps frame.
            if (scrollVelocity != 0.0f)
            {
                //get finger speed to scroll smoothly
                float t = (Time.time - timeTouchPhaseEnded) / inertiaDuration;

                // At either end of the content the velocity's sign flips, so the list bounces back
                // instead of running past the end.
                if (scrollPosition.y <= 0.0f || scrollPosition.y >= (numRows * rowSize.y) - listSize.y)
                {
                    //invert the scroll direction when it reaches the end of scrollview
                    scrollVelocity = -scrollVelocity;
                }
                float frameVelocity = Mathf.Lerp(scrollVelocity, 0.0f, t);
                scrollPosition.y += frameVelocity * Time.deltaTime;

                if (t >= 1.0f) scrollVelocity = 0.0f;

            }

            return;
        }

        // Reached only with exactly one touch, so only that first touch is read.
        Touch touch = Input.touches[0];
        bool isInsideList = IsTouchInsideList(touch.position);
        
        // A touch that starts inside the list selects the row under it and cancels any coasting.
        if (touch.phase == TouchPhase.Began && isInsideList)//select
        {
            selected = TouchToRowIndex(touch.position);
            scrollVelocity = 0f;
        }

        else if (touch.phase == TouchPhase.Canceled || !isInsideList)//cancel
        {
            // A touch outside the list lands here whatever its phase, so a release outside the
            // list starts no inertia.
            selected = -1;
        }

        else if (touch.phase == TouchPhase.Moved && isInsideList)//scroll up and down
        {
            selected = -1;
            // The finger's y delta is positive upward, so dragging up increases the scroll and
            // reveals later rows. tableScrollOffset scales the drag distance.
            scrollPosition.y += touch.deltaPosition.y * plManager.tableScrollOffset;
        }

        else if (touch.phase == TouchPhase.Stationary && selected > -1 && isInsideList)//highlight
        {
            Debug.Log("Player selected row " + selected);
        }

        else if (touch.phase == TouchPhase.Ended)
        {
            // A release that moved 10 or more pixels in its last frame starts the inertia.
            if (Mathf.Abs(touch.deltaPosition.y) >= 10)
            {
                // Velocity in pixels per second, truncated to int. For example, 15 px in 0.016 s
                // gives 937.
                scrollVelocity = (int)(touch.deltaPosition.y/touch.deltaTime);
            }
            // Set on every release, even slow ones, which restarts the decay timer for any
            // velocity already present.
            timeTouchPhaseEnded = Time.time;
        }

        else
        {
            //none of the above
        }
    }

    void OnGUI ()
    {
    	if (plManager.isSearchFriendsPlayers) {
	        screenPosition = plManager.plCamera.WorldToScreenPoint(transform.position);
	        screenPosition.x = screenPosition.x - (Screen.width / 2.0f);
	        screenPosition.y = screenPosition.y - (Screen.height / 2.0f);
	
	        GUI.skin = optionsSkin;
	       
	       	// Fonts are sized to the shorter scaled screen side divided by 14.
	       	GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(14);
	       	GUI.skin.button.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(14);
	       	
			// The visible list area equals the window size. Update's scroll bounds depend on this
			// value, so they stay zero until OnGUI has run once.
			listSize = new Vector2(windowRect.width,
									windowRect.height);
	        
	        searchFriendsPlayers = plManager.searchFriendsPlayers;
	        // A null list gives zero rows and no window is drawn.
	        numRows = searchFriendsPlayers != null ? searchFriendsPlayers.Count : 0;
	        
	        if (searchFriendsPlayers != null) GUI.Window(0, windowRect, DoWindow, string.Empty);
	        
    	}
    }

    /// <summary>
    /// Window contents: a scroll view whose content height grows with the row count. For example, 5
    /// rows of 120 px make 600 px of content.
    /// </summary>
    void DoWindow (int windowID) {
        Rect scrollRect = new Rect(listMargin.x,
        							listMargin.y,
        							listSize.x,
        							listSize.y);

        Rect contentRect = new Rect(0.0f,
        							0.0f,
        							rowSize.x,
        							numRows * rowSize.y);

        scrollPosition = GUI.BeginScrollView(scrollRect, scrollPosition, contentRect, false, false);

        Rect rowRect = new Rect(0.0f,
        						0.0f,
        						rowSize.x,
        						rowSize.y);

        for (int i = 0; i < numRows; i++)
        {
            // Only rows overlapping the visible band are drawn. With 120 px rows, scroll 250 and a
            // 600 px view, rows 2 through 7 qualify.
            if (rowRect.yMax >= scrollPosition.y && rowRect.yMin <= scrollPosition.y + scrollRect.height)
            {

                bool pressed = false;
                string rowText = string.Empty;

                if (i == selected)
                {
                	// DoRow draws the row's contents and its own full-row button before this
                	// overlay button with empty text is added.
                	DoRow(rowRect.y, i);
                    pressed = GUI.Button(rowRect, rowText, rowSelectedStyle);
                    Debug.Log("Player mouse-clicked on row " + i);
                }
                else
                {
                	DoRow(rowRect.y, i);
                    pressed = GUI.Button(rowRect, rowText);
                }

                // Clicks are logged only when not running as an iPhone player.
                if (pressed && Application.platform != RuntimePlatform.IPhonePlayer)
                {
                    Debug.Log("Player mouse-clicked on row " + i);
                }
            }

            // The rect advances for skipped rows too, so every row keeps its position in content
            // coordinates.
            rowRect.y += rowSize.y;
        }

        GUI.EndScrollView();
    }

    /// <summary>
    /// Flips the touch y from bottom-left to top-left origin, adds the scroll, removes the window
    /// and list margins, and divides by row height. On a 1920×1080 screen with zero list margin,
    /// touch y 580 → 500, plus scroll 100 → 600, minus window y 298 → 302, divided by 120 → row 2.
    /// </summary>
    int TouchToRowIndex(Vector2 touchPos)
    {
        float y = Screen.height - touchPos.y;

        y += scrollPosition.y;

        y -= windowRect.y;
        y -= listMargin.y;

        int rowIndex = (int)(y / rowSize.y);

        // Clamped to the last row. With an empty list this yields -1, which means no selection.
        rowIndex = Mathf.Min(rowIndex, numRows - 1);

        return rowIndex;
    }

    /// <summary>
    /// Builds the list's screen rect from the window position plus list margin and tests the touch
    /// after flipping its y to top-left origin.
    /// </summary>
    bool IsTouchInsideList (Vector2 touchPos) {

        Rect windowSpaceRect = new Rect(listMargin.x + windowRect.x,
        								listMargin.y + windowRect.y,
        								listSize.x,
        								listSize.y);

        Vector2 windowSpaceTouchPos = new Vector2(touchPos.x, Screen.height - touchPos.y);

        return windowSpaceRect.Contains(windowSpaceTouchPos);
    }
    
    /// <summary>
    /// Coordinates are canvas units relative to the row, scaled by PLRectRow, with the row's
    /// content y added in pixels. The avatar frame is 100×100 and the placeholder is inset by 10
    /// units and drawn on top of it.
    /// </summary>
    void DoRow(float rowOffset, int row) {
    	PLPlayerDataObject.PLPlayerData playerData = searchFriendsPlayers[row];
    	
    	GUI.DrawTexture(PLScreenFunctions.PLScreenHelper.PLRectRow(0.0f, 0.0f,
    																1550.0f, 120.0f,
    																rowOffset), rowBGTexture);
		
		GUI.DrawTexture(PLScreenFunctions.PLScreenHelper.PLRectRow(121.0f, 10.0f,
    																100.0f, 100.0f,
    																rowOffset), avatarTexture);
		
		GUI.DrawTexture(PLScreenFunctions.PLScreenHelper.PLRectRow(131.0f, 20.0f,
    																80.0f, 80.0f,
    																rowOffset), avatarPlaceholderTexture);
		

    	GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(330.0f, 30.0f,
    																 300.0f, 100.0f,
    																 rowOffset), playerData.name);
														 
        GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(800.0f, 30.0f,
    																 500.0f, 100.0f,
    																 rowOffset), playerData.ranking);

		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(1200.0f, 30.0f,
    																 500.0f, 100.0f,
    																 rowOffset), "LEVEL " + playerData.level);
													 
		// A full-row button with empty text. A click passes this player as the third argument to
		// ShowVersusScreen, with "SearchFriends" as the last argument.
		if (GUI.Button(PLScreenFunctions.PLScreenHelper.PLRectRow(0.0f, 0.0f,
    																1550.0f, 120.0f,
    																rowOffset), string.Empty)){
			Debug.Log("Player mouse-clicked on row " + row);
			
			plManager.ShowVersusScreen(null,
										null,
										playerData,
										null,
										null,
										"SearchFriends");
		}
    }
}
