/*
 * Loads the scene named in toSceneName, or "First_List" when that name is empty.
 */
using UnityEngine;

public class EmptyScene : MonoBehaviour {
	
	public static string toSceneName = string.Empty;

	// Use this for initialization
	void Start () {
		if(toSceneName == string.Empty){
			Application.LoadLevel("First_List");
		}else{
			Application.LoadLevel(toSceneName);
		}
	}
}
