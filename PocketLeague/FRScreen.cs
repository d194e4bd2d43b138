/*
 * Empty marker component that FRFacebookButton looks up on its parent.
 */
using UnityEngine;

public class FRScreen : MonoBehaviour {
	
}
