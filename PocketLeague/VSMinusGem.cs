using UnityEngine;

public class VSMinusGem : MonoBehaviour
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
			if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(v))
			{
				int bid = GameObject.FindGameObjectWithTag("VSScreen").GetComponent<VSScreen>().bid; 
				// Clamps the bid at the minimum. With minimum 10 and increment 5, a bid of 12
				// becomes 10 rather than 7, and 20 becomes 15.
				if (bid - plManager.gemIncrement <= plManager.gemMinimum) 
				{
					GameObject.FindGameObjectWithTag("VSScreen").GetComponent<VSScreen>().bid = plManager.gemMinimum;
				}
				else {
					GameObject.FindGameObjectWithTag("VSScreen").GetComponent<VSScreen>().bid -= plManager.gemIncrement;
				}
			}
		}
	}
}
