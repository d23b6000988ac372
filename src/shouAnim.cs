/*
 * Moves the object linearly to its local origin over 0.5 seconds and back again, repeating
 * forever.
 */
using UnityEngine;

public class shouAnim : MonoBehaviour {

	// Use this for initialization
	void Start () {
		iTween.MoveTo(gameObject,iTween.Hash("x",0,"y",0,"islocal",true,
			"time",0.5f,"easeType",iTween.EaseType.linear,"loopType","PingPong"));
	}
}
