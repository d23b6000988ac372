/*
 * Shows a first-run help overlay in the First_List and AR scenes. Each scene has its own
 * PlayerPrefs key, and the key is written before the overlay is created, so each overlay appears
 * only once until the more-options menu deletes the keys. Before creating the overlay it sets
 * firstTimeCtrl.thisType. EndGuide destroys the overlay and this object.
 */
using UnityEngine;

public class isFstCheck : MonoBehaviour {

	private GameObject guideObj;
	
	void Start () {
		CheckIsFst();
	}
	
	
	private void CheckIsFst()
	{
		int type;
		// Type 0 is a wide screen and loads the fstHelpKuan prefab; type 1 loads fstHelp.
		if(DeviceInfo.isWideScreen)
			type = 0;
		else
			type = 1;
		
		if(Application.loadedLevelName.Equals("First_List")
			&& (!PlayerPrefs.HasKey("fst_xiangce")))
		{
			PlayerPrefs.SetInt("fst_xiangce",1);
			firstTimeCtrl.thisType = firstTimeCtrl.SceneTypes.xiangce;
			if(type == 0)
				guideObj = Instantiate(Resources.Load("fstHelpKuan") as GameObject,new Vector3(100,0,0),Quaternion.identity) as GameObject;
			else if (type == 1)
				guideObj = Instantiate(Resources.Load("fstHelp") as GameObject,new Vector3(100,0,0),Quaternion.identity) as GameObject;
				
		}
		
		
		if(Application.loadedLevelName.Equals("AR")
			&& (!PlayerPrefs.HasKey("fst_shibie")))
		{
			PlayerPrefs.SetInt("fst_shibie",1);
			firstTimeCtrl.thisType = firstTimeCtrl.SceneTypes.shibie;
			if(type == 0)
			{
				guideObj = Instantiate(Resources.Load("fstHelpKuan") as GameObject,new Vector3(100,0,0),Quaternion.identity) as GameObject;
				// Only the AR-scene overlay is renamed to guideObj.
				guideObj.name = "guideObj";
			}
			else if (type == 1)
			{
				guideObj = Instantiate(Resources.Load("fstHelp") as GameObject,new Vector3(100,0,0),Quaternion.identity) as GameObject;
				guideObj.name = "guideObj";
			}
		}
	}
	
	
	void BeginGuide()
	{
	}
	
	
	public void EndGuide()
	{
		Destroy(guideObj);
		// Runs after both Destroy calls, although Destroy takes effect only at the end of the
		// frame.
		Resources.UnloadUnusedAssets();
		Destroy(this.gameObject);
	}
}
