/*
 * First-run tips overlay. It blocks other UI through GlobleMessage.UIEvent, then shows the tips
 * for thisType one at a time, placing the text above or below and moving shou onto the matching
 * key point. Each release at least 0.3 seconds after the last advances to the next tip. After the
 * final tip it re-enables UI and destroys itself.
 */
using UnityEngine;

public class firstTimeCtrl : MonoBehaviour {

	public enum SceneTypes
	{
		xiangce = 0,
		shibie = 1
	} 
	
	int number = 0;
	float time = 0f;
	int[] tipsIndexNum;
	public TextMesh txtTM;
	public Transform[] keyPoints;
	private Transform shou;
	public static SceneTypes thisType;
	
	/// <summary>
	/// Column 0 picks the text placement, "0" below and "1" above, and column 1 is the text. The
	/// row number also indexes keyPoints, so keyPoints needs at least 13 entries.
	/// </summary>
	public string[,] allTips = new string[,]{
		{"0","一枚“注册二维码”对应一本相册。"},
		{"0","初次扫码成功后，需要点击［下载］按钮下载相册内容。下载完成，按钮会变成［观赏］，点击它，开始观赏。\n（由于内容可能较大，推荐在联网状态良好的 Wi-Fi 环境下载。）"},
		{"0","点击［图标］，浏览相册里包含的场景。"},
		{"0","清理缓存或彻底删除相册。"},
		{"0","保存 “注册二维码” 和 “识别图片” 到系统相册用来分享！"},
		{"0","进入 “注册二维码” 扫描界面"},
		{"0", "获取更多信息"},
		{"1","点击这里或在屏幕上左右滑动，选择观赏场景。"},
		{"1","工具栏隐藏在这里。"},
		{"1","拍下照片记录神奇一刻！"},
		{"1","切换前／后摄像头，发挥想象力玩转AR魔法！"},
		{"1","照片都存在这里。"},
		{"0", "返回相册列表。"}
	};
	
	void Start () {
		GlobleMessage.UIEvent = false;
		GameObject listGo = transform.FindChild("list").gameObject;
		GameObject cardGo = transform.FindChild("card").gameObject;		
		shou = transform.FindChild("Circle");
		
		if(DeviceInfo.isWideScreen)
		{
			txtTM.fontSize=25;	
		}
		else
		{
			txtTM.fontSize = 20;	
		}
		
		if(thisType == SceneTypes.xiangce)
		{
			listGo.SetActive(false);
			tipsIndexNum = new int[]{0,1,2,3,4,5,6};
		}
		else if(thisType == SceneTypes.shibie)
		{
			cardGo.SetActive(false);
			tipsIndexNum = new int[]{7,8,9,10,11,12};
		}
		
		ShowTip(tipsIndexNum[0], allTips[tipsIndexNum[0],0]);
	}
	
	void Update () {
		
		time += Time.deltaTime;
		// The 0.3 second gap ignores a release made too soon after the previous tip appeared.
		if(Input.GetMouseButtonUp(0) && time>0.3f)
		{
			time = 0f;
			number ++;
			if(number == tipsIndexNum.Length)
			{
				GlobleMessage.UIEvent = true;
				Resources.UnloadUnusedAssets();
				Destroy(gameObject);
			}
			else
			{
				ShowTip(tipsIndexNum[number],allTips[tipsIndexNum[number],0]);
			}
		}
		
	}
	
	void ShowTip(int num ,string txtPos)
	{
		if(txtPos == "0")
		{
			txtTM.transform.localPosition  = new Vector3(0,-6.5f,7f);
		}
		else if(txtPos == "1")
		{ 	
			txtTM.transform.localPosition  = new Vector3(0,6.5f,7f);
		}
		
		string temp = allTips[num,1];
		txtTM.text = temp;
		shou.position = keyPoints[num].position;
		
	}
}
