/*
 * Shows the leagues held by PLManager as a scrollable GUI list, and a click on a row makes that
 * league current, requests its leaderboard and swaps this screen for the leaderboard table. Update
 * turns one-finger touches into row selection, dragging and coasting after a fast release. OnGUI
 * re-reads the league list each pass and opens window 0, whose callback DoWindow draws only the
 * visible rows through DoRow. Update and OnGUI share scrollPosition, selected, numRows and
 * listSize, so touch scrolling uses the sizes set by the last GUI pass.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class LBLeagueTable : MonoBehaviour
{
    public GUISkin optionsSkin;
    public GUIStyle rowSelectedStyle;
    public Texture2D rowBGTexture;

    public float xPosition, yPosition;
    public float tableWidth, tableHeight;

    private Vector3 screenPosition;

    private GameObject lbTableGO;
    public List<PLLeagueDataObject.PLLeagueData> leagues;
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
        // FindGameObjectWithTag only finds active objects, so the leaderboard table must be active
        // during Awake for DoRow to be able to re-enable it later.
        lbTableGO = GameObject.FindGameObjectWithTag("LBTable");

        // tableWidth is read only here, so changing it later does not resize the rows.
        rowSize = new Vector2(PLScreenFunctions.PLScreenHelper.PLWidth(tableWidth), PLScreenFunctions.PLScreenHelper.PLHeight(90));
        windowRect = PLScreenFunctions.PLScreenHelper.PLRect(970, 180, 400, 718);        
    }

    void Update()
    {
        if (Input.touchCount == 1)
        {
            Touch touch = Input.touches[0];

            bool touchInsideList = IsTouchInsideList(touch.position);

            // Branch order matters here. A release with a row still selected stops at the
            // Ended-and-selected branch, so a tap never coasts. Moved clears the selection, so the
            // release at the end of a drag reaches the inertia branch.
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
                // Touch y grows upward and GUI y grows downward, so swiping up raises the offset
                // and moves the content up, scaled by tableScrollOffset.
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
                    // The velocity is in pixels per second and truncated to a whole number: a 20
                    // pixel move in a 0.016 second frame gives 1250.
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
                // When the offset is at or past the top (0) or the bottom (content height minus
                // visible height), the velocity changes sign and the coast heads back toward the
                // list.
                if (scrollPosition.y <= 0 || scrollPosition.y >= numRows * rowSize.y - listSize.y)
                {
                    scrollVelocity = -scrollVelocity;
                }
                // Lerp clamps its factor to 0..1, so the speed falls linearly to zero over
                // inertiaDuration. With a velocity of 1250 and a duration of 0.75 s, the factor is
                // 0.5 at 0.375 s and the speed is 625.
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
        if (plManager.isLeagues)
        {
            screenPosition = plManager.plCamera.WorldToScreenPoint(this.transform.position);
            screenPosition.x = screenPosition.x - Screen.width / 2;
            screenPosition.y = screenPosition.y - Screen.height / 2;

            // Set the skin to use
            GUI.skin = optionsSkin;

            // Fill variables
            listSize = new Vector2(windowRect.width, windowRect.height);
            leagues = plManager.leagues;
            // A null list gives zero rows and no window.
            numRows = leagues != null ? leagues.Count : 0;

            // Create the scrolling GUI window components
            if (leagues != null)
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
        // The content height covers every row, so the scroll range spans the whole list even
        // though only the visible rows are drawn. The position that BeginScrollView returns is
        // kept for the next frame.
        Rect listPosition = new Rect(0, 0, rowSize.x, numRows * rowSize.y);

        // Create the ScrollView
        scrollPosition = GUI.BeginScrollView(listBounds, scrollPosition, listPosition, false, false);

        // Row Rect for iterating through each row
        Rect rowPosition = new Rect(0, 0, rowSize.x, rowSize.y);

        // A row is drawn only if it overlaps the visible band. With 90-high rows, an offset of 200
        // and a list height of 718, row 2 (180 to 270) is drawn and row 11 (990 to 1080) is
        // skipped. rowPosition still advances past skipped rows, so later rows keep their places.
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
        // Touch y counts from the bottom of the screen and GUI y from the top, so y is flipped
        // first, then shifted by the scroll offset, the window top and the list margin. With a
        // screen height of 1080, touch y 680, scroll 100, window top 180, margin 20 and 90-high
        // rows: 400 + 100 - 180 - 20 = 300, which is row 3. The cap keeps the result at the last
        // row, and it is -1 when the list is empty.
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
        PLLeagueDataObject.PLLeagueData currRow = leagues[row];

        GUI.DrawTexture(PLScreenFunctions.PLScreenHelper.PLRectRow(0, 0, 400, 90, rowOffset), rowBGTexture);

       // Name
        GUI.skin.label.normal.textColor = Color.white;
        GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(17);
        GUI.Label(PLScreenFunctions.PLScreenHelper.PLRectRow(25, 25, 400, 70, rowOffset), currRow.name);

        GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(14);
        GUI.skin.label.normal.textColor = Color.black;

        // Click me! button function
        if (GUI.Button(PLScreenFunctions.PLScreenHelper.PLRectRow(0, 0, 400, 90, rowOffset), string.Empty))
        {
            Debug.Log("Player mouse-clicked on row " + row);
            plManager.lbLeague = currRow.id;
            plManager.lbLeagueName = currRow.name;
            // The league's id and name go to PLManager, and the leaderboard is requested with the
            // type, order and direction already stored there.
            plManager.RetrieveLeaderboard(plManager.lbLeague, plManager.lbType, plManager.lbOrder, plManager.lbAsc);

            // Advance screen
            lbTableGO.SetActive(true);
            GameObject.FindGameObjectWithTag("LBLeagueTable").SetActive(false);
        }
    }
}
