/*
 * Runs the more-options menu. Each frame it raycasts from rayCam at mouse press and at release,
 * and it treats them as a click only when both hit a collider with the same name. That name picks
 * the action: toggle the menu, close it, reset the first-run help and reload the list scene, or
 * open a web or mail link. While the menu is open it turns off list dragging and clicking through
 * the static ListViewHandle flags.
 */
using UnityEngine;

public class Btn_MoreMenu : MonoBehaviour {


	public Camera rayCam;
	public bool menuOn;
	
	public Vector3 posOnWide;
	public Vector3 posOnNarrow;
	
	void Start () {
		
		if(DeviceInfo.isWideScreen)
		{
			transform.position = posOnWide;
			
			// On wide screens the menu child is enlarged and moved; on narrow screens it is only
			// moved.
			transform.GetChild(0).localScale = new Vector3 (1.7f,1.7f,1);
			transform.GetChild(0).localPosition = new Vector3(-1.77f,2.66f,-1);
		}
		else
		{
			transform.position = posOnNarrow;
			
			transform.GetChild(0).localPosition = new Vector3(-1.8f, 1.5f, -1);
		}
		
		
		menuOn = false;
		OpenCloseMenu(false);
	}
	

	void Update () {
		// Keeps ListViewHandle.canDrag the opposite of menuOn every frame, even if another script
		// changes it.
		if(ListViewHandle.canDrag != (!menuOn))
		{
			//同步滑动禁止
			ListViewHandle.canDrag = !menuOn;
		}

		RaycastHit hit;
		
		if(Input.GetMouseButtonDown(0)) //鼠标按下时记录一次点击事件
		{
			if(Physics.Raycast(rayCam.ScreenPointToRay(Input.mousePosition), out hit))
			{			
				clickName = hit.collider.name;
			}
		}
		
		if(Input.GetMouseButtonUp(0))//鼠标抬起继续第二次为击事件
		{
			RaycastHit hit2;
			
			if(Physics.Raycast(rayCam.ScreenPointToRay(Input.mousePosition), out hit2))
			{			
				if(clickName == hit2.collider.name)
					ClickOption(clickName);
			}
			// Cleared after every release, so a press that hits nothing cannot pair with a later
			// release.
			clickName = string.Empty;
		}
	}
	
	string clickName;
	void ClickOption(string name)
	{
		switch(name)
		{
		case "button_more":
			if(!GlobleMessage.UIEvent || AlbumCardsCtrl.isDownloading)
				return;
			menuOn = !menuOn;
			OpenCloseMenu(menuOn);
			break;
		case "menu":
			menuOn = false;
			OpenCloseMenu(false);
			break;
		case "option1":
			break;
		case "option2":
			break;
		case "option3":
			// Deleting both keys makes isFstCheck show the help overlays again the next time
			// First_List and AR load.
			PlayerPrefs.DeleteKey("fst_xiangce");
			PlayerPrefs.DeleteKey("fst_shibie");
			
			AlbumCardsCtrl.isNeedCheckUpdate = false;
			EmptyScene.toSceneName = "First_List";
			// Loads EmptyScene, which is given First_List as its target through
			// EmptyScene.toSceneName.
			Application.LoadLevel("EmptyScene");
			break;
		case "option4":
			Application.OpenURL("http://www.photobook.example/");
			break;
		case "option5":
			Application.OpenURL("mailto:support@studio.example");
			break;
		case "option6":
			Application.OpenURL("http://www.studio.example/about.asp");
			break;
		case "option7":
			Application.OpenURL("http://www.learnplay.example/");
			break;
		default:
			break;
		}
		
		// Every menu option, including those with no action, closes the menu after it runs.
		if(name.StartsWith("opt"))
		{
			DebugScript.debug("click menu: "+name);
			menuOn = false;
			OpenCloseMenu(false);
		}
		
	}
	
	void OpenCloseMenu(bool isOn)
	{
		// While UI events are off or a download is running, nothing is changed: canDrag, canClick
		// and the menu child stay as they are.
		if(!GlobleMessage.UIEvent || AlbumCardsCtrl.isDownloading)
			return;
		
		//控制滑动
		ListViewHandle.canDrag = !isOn;
		
		if(isOn)
		{
			ListViewHandle.canClick = false;
			transform.GetChild(0).gameObject.SetActive(true);
		}
		else
		{
			ListViewHandle.canClick = true;
			transform.GetChild(0).gameObject.SetActive(false);
		}
	}
}
