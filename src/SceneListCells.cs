/*
 * List cell that shows a scene name and a picture read from a local file. InitInfo sets both and
 * subscribes ClickButton to the ListViewHandle event. A touch whose ray hits this cell's collider
 * then passes the cell's number to ARGlobleManager.multiObjOperate, unless ARGlobleManager.Loading
 * is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneListCells : MonoBehaviour {

	public Renderer picMtl;
	public TextMesh nameTm;

	private string picPath;
	private string sceneName;

	public void InitInfo(string path,string name)
	{
		picPath = path;
		sceneName = name;

		nameTm.text = sceneName;
		StartCoroutine(LoadPic(picPath));
		RegistClickButtonFuc(true);
	}
	
	IEnumerator LoadPic(string path)
	{
		// A missing file leaves the material's current texture unchanged.
		if (!FileManage.FileExists (path)) 
		{
			yield break;		
		}

		WWW picWWW = new WWW("file:///"+path);
		yield return picWWW;
		if(picWWW.isDone)
		{
			picMtl.material.mainTexture = picWWW.texture;
		}
		Resources.UnloadUnusedAssets();
	}

	void ClickButton(int pid, GameObject obj, bool activeEvent)
	{
		RaycastHit hit;
		
		if(!ARGlobleManager.Loading)
		{
			if(gameObject.collider.Raycast(UIEventControl.touchPoints[pid].ray,out hit,float.MaxValue))
			{	
				print(gameObject.name);
				// The cell number is the object name after its first character, so a name like c3
				// gives 3.
				int listNumber = Convert.ToInt16(this.name.Substring(1,this.name.Length-1));

				print("--------------------------------------------------"+listNumber);
				GameObject.Find("MainManager").GetComponent<ARGlobleManager>().multiObjOperate(listNumber);
			}
		}
	}

	void RegistClickButtonFuc(bool isReg)
	{
		ListViewHandle lvControl = GameObject.Find ("ListViewHandle").GetComponent<ListViewHandle>();
		if(isReg)
		{
			lvControl.sendEventMessage += this.ClickButton;
		}
		else
		{
			lvControl.sendEventMessage -= this.ClickButton;
		}
	}
}
