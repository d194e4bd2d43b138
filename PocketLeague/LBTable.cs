/*
 * Lists the players of the current leaderboard from PLManager in a scrollable GUI table, tints the
 * row of the logged-in user, and opens the versus screen for a clicked player. Touch handling,
 * coasting, culling and touch-to-row mapping work as in the league table. The list is re-read from
 * PLManager on each GUI pass and shared with Update through scrollPosition, selected, numRows and
 * listSize. The logged-in user is fetched on each activation, so DoRow compares rows against
 * whoever was current at that time.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class LBTable : MonoBehaviour
{
    public GUISkin optionsSkin;
    public GUIStyle rowSelectedStyle;
    public Texture2D gemTexture;
    public Texture2D rowBGTexture;
    public Texture2D rowUserBGTexture;

    public float xPosition, yPosition;
    public float tableWidth, tableHeight;

    private Vector3 screenPosition;

    public List<PLPlayerDataObject.PLPlayerData> leaderboardPlayers;
    private PLPlayerDataObject.PLPlayerData currentUser;
    private PLManager plManager;

    private int selected = -1;

    private float scrollVelocity = 0;
    public float inertiaDuration = 0.75f;
    private float timeTouchPhaseEnded;

    public Vector2 scrollPosition = new Vector2(0, 0);

    private int numRows;
    private Vector2 rowSize;
    public Vector2 windowMargin;
    public Vector2 listMargin;
    private Rect windowRect;
    private Vector2 listSize;

    void Awake()
    {
        plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();

        // Rows are 80 narrower than tableWidth and 120 high, in the units the screen helper
        // scales; the window is fixed at 1550 by 600.
        rowSize = new Vector2(PLScreenFunctions.PLScreenHelper.PLWidth(tableWidth-80), PLScreenFunctions.PLScreenHelper.PLHeight(120));
        windowRect = PLScreenFunctions.PLScreenHelper.PLRect(185, 298, 1550, 600);
    }

    void OnEnable()
    {
        // Awake runs before OnEnable on the same component, so plManager is already set here. The
        // user is refreshed each time the table is shown.
        currentUser = plManager.CurrentUser();
    }

    void Update()
    {
        if (Input.touchCount == 1)
        {
            Touch touch = Input.touches[0];

            bool touchInsideList = IsTouchInsideList(touch.position);

            // A tap that ends with its row still selected hits the selected-release branch and
            // never coasts. Dragging clears the selection, so its release can start inertia.
            if (touch.phase == TouchPhase.Began && touchInsideList)
            {
                // Detect the item the player has selected
                selected = TouchToRowIndex(touch.position);
                scrollVelocity = 0;
            }
            else if (touch.phase == TouchPhase.Canceled || !touchInsideList)
            {
                // Reset selected row
                selected = -1;
            }
            else if (touch.phase == TouchPhase.Moved && touchInsideList)
            {
                // "Scroll" the list by the amount the player has swiped
                selected = -1;
                scrollPosition.y += touch.deltaPosition.y * plManager.tableScrollOffset;
            }
            else if (touch.phase == TouchPhase.Ended && selected > -1 && touchInsideList)
            {
                Debug.Log("Player selected row " + selected);
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                // A release that moved 10 or more pixels in its last frame starts the inertia.
                if (Mathf.Abs(touch.deltaPosition.y) >= 10)
                {
                    // A 30 pixel move in a last frame of 0.02 s gives 1500 pixels per second, cast
                    // to a whole number.
                    scrollVelocity = (int)(touch.deltaPosition.y/touch.deltaTime);
                }
                timeTouchPhaseEnded = Time.time;
            }
        } else
        {
            // "Cancel" any row selection
            selected = -1;

            // Scroll the list with inertia
            if (scrollVelocity != 0)
            {
                float timeDifference = (Time.time - timeTouchPhaseEnded) / inertiaDuration;
                // The list bounces off either end: at offset 0, or at the content height minus the
                // visible height, the velocity changes sign.
                if (scrollPosition.y <= 0 || scrollPosition.y >= numRows * rowSize.y - listSize.y)
                {
                    scrollVelocity = -scrollVelocity;
                }
                // The speed drops linearly to zero. With a velocity of 1500 and an inertiaDuration
                // of 0.75, the factor is 1/3 at 0.25 s and the speed is 1000.
                float speed = Mathf.Lerp(scrollVelocity, 0, timeDifference);
                scrollPosition.y += speed * Time.deltaTime;

                // Clamp speed to a halt below a certain value
                if (timeDifference >= 1)
                {
                    scrollVelocity = 0;
                }
            }
        }
    }

    void OnGUI()
    {
        if (plManager.isLeaderboardPlayers)
        {

            screenPosition = plManager.plCamera.WorldToScreenPoint(this.transform.position);
            screenPosition.x = screenPosition.x - Screen.width / 2;
            screenPosition.y = screenPosition.y - Screen.height / 2;

            // Set the skin to use
            GUI.skin = optionsSkin;
            // The font sizes go onto the shared skin before any row is drawn, so every label and
            // button in the table uses the scaled 14-point size.
            GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(14);
            GUI.skin.button.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(14);

            // Fill variables
            listSize = new Vector2(windowRect.width, windowRect.height);
            leaderboardPlayers = plManager.leaderboardPlayers;
            // With no leaderboard yet, numRows is 0 and no window opens.
            numRows = leaderboardPlayers != null ? leaderboardPlayers.Count : 0;

            // Create the scrolling GUI window components
            if (leaderboardPlayers !=  null)
            {
                GUI.Window(0, windowRect, DoWindow, string.Empty);
            }
        }        
    }

    // Create a window containing the scroll view
    private void DoWindow(int windowID)
    {
        // Define the necessary Rects
        Rect listBounds = new Rect(listMargin.x, listMargin.y, listSize.x, listSize.y);
        // The content height is numRows times the row height; for example, 25 players at 120 gives
        // 3000, the full scroll range.
        Rect listPosition = new Rect(0, 0, rowSize.x, numRows * rowSize.y);

        // Create the ScrollView
        scrollPosition = GUI.BeginScrollView(listBounds, scrollPosition, listPosition, false, false);

        // Row Rect for iterating through each row
        Rect rowPosition = new Rect(0, 0, rowSize.x, rowSize.y);

        // Only rows that overlap the visible band are built, and the checks include touching
        // edges. With an offset of 600, a height of 600 and 120-high rows, row 4 (480 to 600)
        // through row 10 (1200 to 1320) qualify. Positions still advance for every row.
        for (int i = 0; i < numRows; i++)
        {
            // List culling for scrolling optimization
            if (rowPosition.yMax >= scrollPosition.y && rowPosition.yMin <= scrollPosition.y + listBounds.height)
            {
                // Button for highlighting selected row
                bool clicked = false;
                string txt = "";
                if (i == selected)
                {
                    DoRow(rowPosition.y, i);
                    clicked = GUI.Button(rowPosition, txt, rowSelectedStyle);
                    Debug.Log("Player mouse-clicked on row " + i);

                    
                }
                else
                {
                    DoRow(rowPosition.y, i);
                    clicked = GUI.Button(rowPosition, txt);
                }

                // Handle mouse controls so that editor has the same functions
                if (clicked && Application.platform != RuntimePlatform.Android)
                {
                    Debug.Log("Player mouse-clicked on row " + i);
                }
            }

            // Iterate the row Rect down the height of a row
            rowPosition.y += rowSize.y;
        }

        GUI.EndScrollView();
    }

    // Convert a touch position to a row index
    private int TouchToRowIndex(Vector2 touchPos)
    {
        // Flips the touch y into top-down GUI space, adds the scroll offset and removes the window
        // top and the margin. For a screen of 1080, touch 380, scroll 240, window top 298 and
        // margin 10: 700 + 240 - 298 - 10 = 632, which is row 5 at 120 high. The result is capped
        // at the last row, and it is -1 for an empty list.
        float listPos = Screen.height - touchPos.y;
        listPos += scrollPosition.y;
        listPos -= windowRect.y;
        listPos -= listMargin.y;

        int row = (int)(listPos / rowSize.y);
        row = Mathf.Min(row, numRows - 1);

        return row;
    }

    // Helper function to determine if a touch is in the list
    private bool IsTouchInsideList(Vector2 touchPos)
    {
        Vector2 pos = new Vector2(touchPos.x, Screen.height - touchPos.y);
        // The list rectangle in screen space is the window origin plus the list margin, sized by
        // listSize from the last GUI pass.
        Rect listBounds = new Rect(listMargin.x + windowRect.x, listMargin.y + windowRect.y, listSize.x, listSize.y);
        return listBounds.Contains(pos);
    }
    
    private void DoRow(float rowOffset, int row)
    {
        PLPlayerDataObject.PLPlayerData currRow = leaderboardPlayers[row];
        
        // Rows are matched to the logged-in user by id, so the user's own entry gets
        // rowUserBGTexture wherever it appears.
        if (currRow.id == currentUser.id)
        {
            GUI.DrawTexture(PLScreenFunctions.PLScreenHelper.PLRectRow(0, 0, 1550, 120, rowOffset), rowUserBGTexture);
        } else
        {
            GUI.DrawTexture(PLScreenFunctions.PLScreenHelper.PLRectRow(0, 0, 1550, 120, rowOffset), rowBGTexture);
        }

       // Name
        GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(47, 30, 500, 100, rowOffset), currRow.pos.ToString());
        // Each column sits at a fixed x offset within the 1550-wide row: position, name, level and
        // record, then the game, win and lose counts.
        GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(230, 30, 300, 100, rowOffset), currRow.name);
        GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(560, 30, 500, 100, rowOffset), "LVL " + currRow.level.ToString());
        GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(790, 30, 500, 100, rowOffset), currRow.record);
        
        GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(1146, 30, 200, 100, rowOffset), currRow.gameCount.ToString());
        GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(1284, 30, 200, 100, rowOffset), currRow.winCount.ToString());
        GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(1415, 30, 200, 100, rowOffset), currRow.loseCount.ToString());

        // Click me! button function
        if (GUI.Button(PLScreenFunctions.PLScreenHelper.PLRectRow(0, 0, 1550, 120, rowOffset), string.Empty))
        {
            Debug.Log("Player mouse-clicked on row " + row);
            // Only the clicked player is passed; the remaining slots are null and the source is
            // marked as Leaderboard.
            plManager.ShowVersusScreen(null, null, currRow, null, null, "Leaderboard");
        }
    }
}
