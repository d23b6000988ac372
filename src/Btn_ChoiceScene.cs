/*
 * Shows how many scenes belong to a recognised card and lets the user step through them. FoundMark
 * looks the mark up in ARGlobleManager.m_dic, rebuilds the drag list and shows a count badge when
 * the card has more than one scene. Horizontal swipes then cycle sceneIndex and ask
 * ARGlobleManager.multiObjOperate to show that scene. LostMark resets the count, the index, the
 * list and the badge. The static isShowContent is checked every frame, and each change animates
 * the list open or shut, so other scripts can toggle the list without holding a reference to this
 * one.
 */
using UnityEngine;

public class Btn_ChoiceScene : MonoBehaviour
{
	public GameObject list;
	public GameObject arrow;

	public GameObject txt_facetoMark;
	public GameObject txt_choiceScenes;

	public TextMesh txt_count;

	/// <summary>
	/// Static and zero after LostMark; NextScene and PreScene do nothing until it reaches 2.
	/// </summary>
	public static int sceneCount = 0;
	
	public Vector3 posOnWide;
	public Vector3 posOnNarrow;

	private int sceneIndex;

	private GameObject icon;
	public static bool isShowContent;
	/// <summary>
	/// The isShowContent value last applied to the list, so ShowList runs only when the flag
	/// changes.
	/// </summary>
	private bool curState;

	
	void Start()
	{
		if(DeviceInfo.isWideScreen)
		{
			this.transform.localPosition = posOnWide;
		}
		else
		{
			this.transform.localPosition = posOnNarrow;
		}

		
		//设置数量标暂不可见
		icon = this.transform.GetChild(0).gameObject;

		// Must come after icon is assigned, because LostMark hides the icon.
		LostMark();
	}
	
	void Update()
	{
		if(curState != isShowContent)
		{
			curState = isShowContent;
			ShowList(curState);
		}
	}
	#region 显示
	//显示选择场景数量和开始位置
	public void FoundMark( string markNumber)
	{
		txt_facetoMark.SetActive(false);

		txt_choiceScenes.SetActive(false);
		if(ARGlobleManager.m_dic.ContainsKey(markNumber))
		{
			// The scene count is the length of the card's ProductName array; with a count of 0 or
			// 1 the badge and list stay hidden.
			sceneCount = ARGlobleManager.m_dic[markNumber].ProductName.Length; 
			
			if(sceneCount > 1)
			{

				//设置数量标可见
				icon.SetActive(true);
				txt_choiceScenes.SetActive(true);
				
				//设置数量标内容
				txt_count.text = sceneCount.ToString();

				CleanSendEvent();


				// Old cells are destroyed first so that cells from a previously scanned card are
				// not kept beside the new list.
				GameObject[] oldCells = GameObject.FindGameObjectsWithTag("SceneListCell");
				foreach(GameObject cell in oldCells)
				{
					Destroy(cell);
				}


				
				ListViewHandle thisListViewHandle = GameObject.Find("ListViewHandle").GetComponent<ListViewHandle>();
				thisListViewHandle.CreatDraglist2(markNumber);
				thisListViewHandle.RegistTouchObject();
				
				ListViewHandle.canDrag = true;
			}
		}
	}
	
	void OnGUI()
	{
		if (Event.current.type == EventType.mouseDown)
		{
			first = Event.current.mousePosition;
		}
		
		if (Event.current.type == EventType.mouseUp)
		{
			second = Event.current.mousePosition;
			
			// OnGUI measures y from the top of the screen, so releases in the bottom 24% are
			// ignored: on a 1000-pixel-tall screen, any release below y = 760.
			if(second.y > Screen.height*0.76f)
			{
				return;
			}
			
			// A drag of more than 100 pixels toward the left calls NextScene, and one toward the
			// right calls PreScene; shorter drags do nothing.
			if (first.x - second.x > 100)//向右滑动
			{
				NextScene();
			}
			
			if (second.x - first.x > 100)//向左滑动
			{
				PreScene();
			}
			
			first = second;
		}
	}
	
	Vector2 first;
	Vector2 second;
	
	//显示下个场景
	void NextScene()
	{
		if(sceneCount < 2 )
			return;
		
		sceneIndex ++ ;
		// Wraps forward: with 3 scenes, index 2 becomes 3, then 0.
		sceneIndex = sceneIndex %  sceneCount;
		
		GameObject.Find("MainManager").GetComponent<ARGlobleManager>().multiObjOperate(sceneIndex);//显示对应的场景
	}
	
	
	//显示上一个场景
	void PreScene()
	{
		if(sceneCount < 2 )
			return;
		
		sceneIndex -- ;
		
		// In C#, % keeps the sign of the left operand, so the count is added first to stay
		// non-negative: with 3 scenes, index 0 becomes -1, then 2, and 2 % 3 = 2.
		sceneIndex = sceneIndex + sceneCount;
		
		sceneIndex = sceneIndex % sceneCount;
		
		GameObject.Find("MainManager").GetComponent<ARGlobleManager>().multiObjOperate(sceneIndex);//显示对应的场景
	}
	
	public void LostMark()
	{
		txt_facetoMark.SetActive(true);
		txt_choiceScenes.SetActive(false);
		
		//清楚场景数量
		sceneCount = 0;
		
		sceneIndex = 0;
		
		// Collapses the list at once without a tween and points the arrow back to 0 degrees,
		// matching the closed state that ShowList(false) animates to.
		list.transform.localScale = new Vector3(1,0f,1);
		arrow.transform.localRotation = Quaternion.Euler(new Vector3(0,0,0));
		
		//设置数量标不可见
		icon.SetActive(false);
		isShowContent = false;

		CleanSendEvent();
	}
	
	/// <summary>
	/// 场景显示列表
	/// </summary>
	/// <param name="isShow">true=show;false=hide</param>
	void ShowList(bool isShow)
	{
		if(isShow)
		{
			// Opening flips the arrow to 180 degrees and grows the list to full height; closing
			// reverses both.
			iTween.RotateTo(arrow,iTween.Hash("z",180,"time",0.5f));
			iTween.ScaleTo(list,iTween.Hash("y",1,"time",0.2f));

		}
		else
		{
			iTween.RotateTo(arrow,iTween.Hash("z",0,"time",0.5f));
			iTween.ScaleTo(list,iTween.Hash("y",0,"time",0.2f));

		}
	}

	#endregion
	
	
	private void CleanSendEvent()
	{
		ListViewHandle listViewHandle = GameObject.Find("ListViewHandle").GetComponent<ListViewHandle>();
		if(listViewHandle.sendEventMessage != null)
		{
			listViewHandle.sendEventMessage = null;
		}
	}
	
	
}
