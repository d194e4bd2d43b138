using UnityEngine;

/// <summary>
/// Declines the incoming match shown on the VSScreen. The game id comes from that screen's game
/// field, so it must be set.
/// </summary>
public class VSDeclineButton : MonoBehaviour
{
	PLManager plManager;

	void Start () 
	{
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
	}
	
	void Update () 
	{
		if (Input.GetMouseButtonDown(0))
		{
			Vector3 point = plManager.plCamera.ScreenToWorldPoint(Input.mousePosition);
			Vector2 v = new Vector2(point.x, point.y);
			// OverlapPoint returns one collider, so a tap counts only when it hits this button's
			// collider.
			if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(v))
			{
				GameObject vsScreenGO = GameObject.FindGameObjectWithTag("VSScreen");
				int gameId = vsScreenGO.GetComponent<VSScreen>().game.game.id;
				plManager.RejectPVPGame(gameId);
			}
		}
	}
}
