/*
 * Grows its object from zero scale over half a second, then removes this component.
 */
using UnityEngine;

public class anim : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		iTween.ScaleFrom(this.gameObject,Vector3.zero,0.5f);
		Destroy(this);
	}
	




}
