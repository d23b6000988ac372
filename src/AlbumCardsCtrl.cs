/*
 * Builds the album list screen. On start it waits briefly, records the device id, makes sure the
 * storage folders exist, and handles any pending QR scan. It then reloads the order folders from
 * disk and either fills the drag list or opens the scanner when there are none. A scanned code is
 * checked against known albums and queried online, and a finished order is saved under proFilePath
 * as a folder named by the code, after which the list is rebuilt. Opening an album fills
 * ARGlobleManager from that order's commodities and loads the AR scene; a version check against
 * server values runs once per launch.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class AlbumCardsCtrl : MonoBehaviour
{
    /// <summary>
    /// Static, so its value stays the same across scene loads; DownloatBack sets it back to false
    /// whatever the download result.
    /// </summary>
    public static bool isDownloading = false;								//下载程序是否处于下载状态
	/// <summary>
	/// Read and cleared in Start, so a pending scan is handled only once, on the next Start.
	/// </summary>
	public static bool isScanBackLoad = false;								//扫码后加载除列表以外的加载单位
	public static string s_Code = string.Empty;								//二维码的扫码内容
	public static bool isNeedUpdate = false;
    public static string androidversionurl = string.Empty;
    public static string iosversionurl = string.Empty;
	
	/// <summary>
	/// OpenAlbum sets this false, so coming back to the list scene from AR does not check the
	/// version again.
	/// </summary>
	public static bool isNeedCheckUpdate = true;	       					//每次启动版本更新仅执行一次检查过程
	
	void Awake(){
		
	}
	
	IEnumerator Start () {
		// Start runs as a coroutine so this wait can come before anything reads
		// DeviceInfo.deviceId.
		yield return new WaitForSeconds(0.3f);	       						//确保在暂停返回时deviceCode值不会发生变化
		GlobleMessage.deviceCode = DeviceInfo.deviceId;
		// Paths must be set and created before ScanQRCodeBack, because it writes the order XML
		// into proFilePath.
		SetPaths();															//先建立相册文件放置的文件夹（显示、获取数据 都需要使用路径）
		CreatPaths();
		if(isScanBackLoad){													//在扫码处理前需要获取本地的文件信息检验此相册是否相册已存在
			isScanBackLoad = false;
			ScanQRCodeBack();												//当扫码返回内容且为成功时再显示列表界面
		}
		CheckAndShow();														//在没有进行扫码处理时也要显示列表界面
		// The same value as curVer in CheckVersion; changing one does not change the other.
		GameObject.Find("version").GetComponent<TextMesh>().text = "v1.0.8"; //显示程序版本
		if(isNeedCheckUpdate){
			DebugScript.debug("UNITY_ANDROID || UNITY_IOS:update checking");
			CheckVersion();													//进行版本检查时的步骤
		}
	}
	
	void Update () {
	}

	private void SetPaths(){										//设定相册文件的存放路径
		GlobleMessage.mainDataPath = Application.persistentDataPath + "/MagicAlbum/";				//程序主要放置文件的文件夹
		GlobleMessage.commoditysDataPath = Application.persistentDataPath + "/MagicAlbum/commodityFiles/";	//内容物体的文件放置文件夹
		GlobleMessage.proFilePath = Application.persistentDataPath + "/MagicAlbum/proFiles/";		//注册相册的订单编号所放置在的文件夹
		GlobleMessage.myPhotosPath = Application.persistentDataPath + "/MagicAlbum/MyPhotos";		//图库照片的放置文件夹
		GlobleMessage.servicePath = "mnt/commodity/android/";		//服务器中的内容物体文件对应的文件夹
	}
	
	/// <summary>
	/// Each folder is created only when it is missing, and MainConfig.xml is created empty only
	/// when absent, so repeated calls such as the one in ScanQRCodeBack leave existing data alone.
	/// </summary>
	private void CreatPaths(){										//处理路径文件夹的建立
		if(!FileManage.DirectoryExists(GlobleMessage.mainDataPath)){
			FileManage.CreateDirectory(GlobleMessage.mainDataPath);	
		}
		if(!FileManage.DirectoryExists(GlobleMessage.commoditysDataPath)){
			FileManage.CreateDirectory(GlobleMessage.commoditysDataPath);	
		}
		if(!FileManage.DirectoryExists(GlobleMessage.proFilePath)){
			FileManage.CreateDirectory(GlobleMessage.proFilePath);	
		}
		if(!FileManage.DirectoryExists(GlobleMessage.myPhotosPath)){
			FileManage.CreateDirectory(GlobleMessage.myPhotosPath);	
		}
		if(!FileManage.FileExists(GlobleMessage.mainDataPath+"MainConfig.xml")){
			FileManage.CreateFile(GlobleMessage.mainDataPath+"MainConfig.xml");
		}
	}
	
	/// <summary>
	/// Called after every change to the stored albums. Only GlobleMessage.Orders goes into the drag
	/// list; Shares are loaded but not listed here. With no album folders at all, the scanner opens
	/// instead, and its result comes back through AndroidCallback.GetString into ScanQRCodeBack.
	/// </summary>
	public void CheckAndShow(){										//检查本地是否有相册可以显示出来
		CleanSendEvent();											//每次显示列表时要清除之前的事件
		// Cells from an earlier build are destroyed first, so that rebuilding does not stack a
		// second set of cards.
		GameObject[] albumCards = GameObject.FindGameObjectsWithTag("AlbumCard");//每次列表界面时先删除原来已存在的物体
		foreach(GameObject item in albumCards){
			Destroy(item);
		}
		if (CheckOrderMessage()) {									//如果有可以注册的相册则显示列表界面
			EnableFirstCheck();										//注册列表界面初始化对象状态确认脚本
			ListViewHandle _listview = GameObject.Find("ListViewHandle").GetComponent<ListViewHandle>();//在新的滚动条集合脚步中添加相册物体
			_listview.CreatDraglist(GlobleMessage.Orders, new Vector2(9f, 9f));	//常规相册滚动条创建列表
			_listview.RegistTouchObject();								//为滚动条注册触碰应用脚本
			ListViewHandle.canDrag = true;								//注册ListViewHandle脚本的允许拖拽状态 = 允许
		} else {
			UnityCallAndroid.QRCode();
		}
	}
	
	/// <summary>
	/// The duplicate check compares against Orders and Shares as filled by the last
	/// CheckOrderMessage, so it only knows about albums already read from disk.
	/// </summary>
	public void ScanQRCodeBack(){									//在处理扫码返回内容为注册二维码后的流程方法
		string _code = AlbumCardsCtrl.s_Code;						//截取扫码反馈数据集合中单独的二维码
		CreatPaths();												//刷新文件路径存放的文件夹列表
		foreach(Order item in GlobleMessage.Orders.Concat(GlobleMessage.Shares)){	//判断相册是否已经注册过
			if(_code == item.twoCode) {
				Message.getInstance.ShowMsg(string.Empty, "相册列表中已存在该相册，无需再次注册。");
				return;
			}
		}
		Order _order;
		// The prefix decides which service query is used; the same two prefixes decide which list
		// the order joins in CheckOrderMessage.
		if (_code.StartsWith ("00000001")) {//判断是否为【常规订单】
			_order = GlobleMessage.queryOrderForCustomer (_code, GlobleMessage.deviceCode);
		} else if (_code.StartsWith ("00000002")) {//判断是否为【分享订单】
			_order = GlobleMessage.queryOrderForCustomerShare (_code, GlobleMessage.deviceCode);
		} else {
			// An empty code returns quietly with no message; any other unknown prefix shows the
			// wrong-code message.
			if (_code == string.Empty) {
				return;
			}
			Message.getInstance.ShowMsg (string.Empty, "注册二维码错误。");
			return;
		}
		if (_order != null) {										//如果查询的订单内容存在
			// A stateFlag below 6 is reported as production not finished, and nothing is saved.
			if(_order.stateFlag < 6){
				Message.getInstance.ShowMsg(string.Empty, "订单尚未完成生产，请稍候再试。");
				return;
			}
			// Once written, the next CheckOrderMessage finds this folder and the album appears in
			// the list.
			_order.WriteOrderInfoToXml (GlobleMessage.proFilePath + _code + "/");	
		} else {													//如果订单内容不存在
            Message.getInstance.ShowMsg("Order Error!", "网络错误，请稍后再试。");
			return;
		}
		CheckAndShow();												//确认二维码内容无问题的基础上刷新列表
	}
	
	/// <summary>
	/// Whatever the result, the loading flag ends and isDownloading is cleared. "success" and any
	/// unrecognised string show no message, and the list is rebuilt in every case.
	/// </summary>
	public void DownloatBack(string str){							//android下载操作之后的反馈结果
		GlobleMessage.UIEvent = true;								//通知loading结束
		isDownloading = false;										//android文件下载完流程结束且退出下载状态
		if (str.Equals ("success")) {
		} else if (str.StartsWith ("error") || str.StartsWith ("fail")){
			Message.getInstance.ShowMsg("<无法连接到网络>", "请全程联网使用，以确保欣赏最完美流畅的魔法效果。");
		} else if (str.StartsWith ("max")) {
			Message.getInstance.ShowMsg("超过单日下载次数", "您今日的下载次数已达上限，请明日再试。");
		}
		CheckAndShow();												//刷新列表
	}
	
	private void CleanSendEvent(){
		ListViewHandle _listview = GameObject.Find("ListViewHandle").GetComponent<ListViewHandle>();
		// Drops handlers attached by earlier list cells, so taps are not sent to cards that were
		// destroyed.
		if (_listview.sendEventMessage != null) {						//每次刷新列表时先清除原来的
			_listview.sendEventMessage = null;
		}
	}
	
	/// <summary>
	/// Returns true when at least one subfolder name starts with either prefix, even if no order
	/// read from those folders lands in Orders or Shares. An order whose twoCode has neither prefix
	/// is read but dropped.
	/// </summary>
	private bool CheckOrderMessage(){								//查询本地订单的数据
		GlobleMessage.Orders.Clear();								//先清除以获取数据的订单集合
		GlobleMessage.Shares.Clear();								//先清除以获取数据的订单集合
		List<DirectoryInfo> _dirs = new List<DirectoryInfo>();		//根目录(proFilePath)里所有的数据文件夹	
		DirectoryInfo[] _tmp = FileManage.GetDirectorys(GlobleMessage.proFilePath);
		foreach(DirectoryInfo item in _tmp){						//在【proFilePath】的数据文件夹中排除掉参数文件夹
			if(item.Name.StartsWith("00000001") || item.Name.StartsWith("00000002")){
				_dirs.Add(item);
			}
		}
		if(_dirs.Count > 0){										//订单文件夹不为null
			for(int i = 0; i < _dirs.Count; i++){					//获取各数据文件夹的信息集合并存放在数据集合中
				Order _order = new Order();
				_order.ReadOrderInfoFromXml(_dirs[i].ToString());	//读取订单各数据文件夹中的数据集合
				if(_order.twoCode.StartsWith("00000001")){
					GlobleMessage.Orders.Add(_order);
				}else if (_order.twoCode.StartsWith("00000002")){
					GlobleMessage.Shares.Add(_order);
				}
			}
			return true;
		}else{
			DebugScript.debug("There is no album!");
		}
		return false;
	}
	
	
	/// <summary>
	/// The spinner is layer 5 and turns 360 degrees per second until GlobleMessage.UIEvent becomes
	/// true, then it is destroyed. It returns at once if an object named "loading" already exists.
	/// </summary>
	IEnumerator loading(){
		if(GameObject.Find("loading")){
			yield break;	
		}
		
		GameObject load = new GameObject("loading");
		load.layer = 5;
		load.transform.localPosition = new Vector3(0f, 0f, -5f);
		load.AddComponent<SpriteRenderer>().sprite = Resources.Load("loading", typeof(Sprite)) as Sprite;
		load.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
		while(!GlobleMessage.UIEvent){
			load.transform.Rotate(new Vector3(0f, 0f, 1f), 360f*Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}
		
		if(GlobleMessage.UIEvent){
			Destroy(load);	
			yield break;
		}
	}
	
	public void OpenAlbum(Order curorder){							//打开相册的操作，即切换到AR场景
		GlobleMessage.UIEvent = false;
		// StartCoroutine runs the coroutine up to its first yield straight away, so the spinner
		// exists before the dictionary work below begins.
		StartCoroutine(loading());
		//第一部分操作
		//将当前控制的订单文件数据进行处理并存放在ARGlobleManager的m_dic里
		Dictionary<string, Dictionary<string, string[]>> _dic = new Dictionary<string, Dictionary<string, string[]>>();
		
		// Groups commodities by markNumber, and within each mark keys them by orderListId. A
		// repeated orderListId under the same mark makes Dictionary.Add throw.
		foreach (Commodity _tmpCom in curorder.Commoditys) {
			if(_dic.ContainsKey(_tmpCom.markNumber)){
				_dic[_tmpCom.markNumber].Add(_tmpCom.orderListId.ToString(), 
						new string[]{_tmpCom.commodityNumber, _tmpCom.CodeMode, _tmpCom.commodityName});
			}else {
				Dictionary<string, string[]> _tmpDic = new Dictionary<string, string[]>();
				_tmpDic.Add(_tmpCom.orderListId.ToString(),
						new string[]{_tmpCom.commodityNumber, _tmpCom.CodeMode, _tmpCom.commodityName});
				_dic.Add(_tmpCom.markNumber, _tmpDic);
			}
		}
		ARGlobleManager.m_dic.Clear();								//清除再次使用的m_dic集合
		ARGlobleManager.CurSignName = null;
		ARGlobleManager.PreSignName = null;
		ARGlobleManager.TexturePath = GlobleMessage.proFilePath + curorder.twoCode + "/";				//将文件路径赋值给TexturePath
		ARGlobleManager.dataSetPath = GlobleMessage.proFilePath + curorder.twoCode + "/";			//将XML文件的路径存入ARGlobleManager以供识别使用
		ARGlobleManager.dataSetName = curorder.orderid.ToString();
		// For each mark, four arrays are filled in the inner dictionary's enumeration order, so
		// one index refers to the same commodity in every array. For example, a mark with ids 5
		// and 7 gives arrays of length 2 in which index 0 holds id 5's number, mode and name.
		foreach(string key in _dic.Keys){							//初始化m_dic集合
			string[] _codeList = new string[_dic[key].Keys.Count];	//二维码数组编号列表(先获取键集合数量(此处为二维码编号))
			string[] _modeList = new string[_dic[key].Keys.Count];
			string[] _idList = new string[_dic[key].Keys.Count];	//键集合后获取值集合记录的数量编号列表
			string[] _nameList = new string[_dic[key].Keys.Count];	
			int _index = 0;											//定义临时总数的键值，以记录作为数组仓库编号位置
			foreach(string item in _dic[key].Keys){					//将identify二维码编号键值赋给编号列表实体
				_idList[_index] = item;
				_codeList[_index] = _dic[key][item][0];
				_nameList[_index] = _dic[key][item][2];
				_modeList[_index] = _dic[key][item][1];
				_index++;											//临时总数增加,使预备赋值的数组仓库编号增加
			}
			ARGlobleManager.CreatARSign(key, _modeList, _codeList, _idList, _nameList); 
		}
		//第二部分操作
		GlobleMessage.UIEvent = true;
		isNeedCheckUpdate = false;	
		Application.LoadLevel ("AR");								//进入AR显示模式所在的场景
	}
	
	/// <summary>
	/// Compares the parts one by one as numbers. With current 1.0.8 and minimum 1.0.9, parts 0 and
	/// 1 are equal and 8&lt;9, so an update is required. With minimum 0.9.9, 1&gt;0 stops the loop.
	/// Parts that are not numbers make Convert.ToInt16 throw.
	/// </summary>
	private void CheckVersion (){									//版本检查步骤
		Dictionary<string, string> vers = GetVersionMsg();
		if(vers == null){
			DebugScript.debug("检查版本更新错误！");
			return;
		}
		// A server dictionary that lacks any of these keys makes the indexer throw
		// KeyNotFoundException.
		androidversionurl = vers["androidversionurl"];
		iosversionurl = vers["iosversionurl"];
		string curVer = "1.0.8";
		string miniVer = vers["androidminiversion"];
		string newVer = vers["androidversion"];
		DebugScript.debug("miniVer: " + miniVer + " newVer " + newVer);
		string[] _curVers = curVer.Split(new char[]{'.'});
		string[] _miniVers = miniVer.Split(new char[]{'.'});
		string[] _newVers = newVer.Split(new char[]{'.'});
		for(int i = 0; i < _curVers.Length; i++) {
			if(Convert.ToInt16(_curVers[i]) > Convert.ToInt16(_miniVers[i])){
				break;
			}
			if(Convert.ToInt16(_curVers[i]) < Convert.ToInt16(_miniVers[i])){
				isNeedUpdate = true;
				Message.getInstance.ShowMsgToUrl("此程序版本过低", "请及时更新到最新版本,以免影响您的使用。",
                    androidversionurl);
				return;
			}
		}
		// Runs only when the minimum check did not return. A newer version such as 1.1.0 gives 0<1
		// at the second part and shows the optional-update message.
		for(int i = 0; i < _curVers.Length; i++) {
			if(Convert.ToInt16(_curVers[i]) > Convert.ToInt16(_newVers[i])){
				break;
			}
			if(Convert.ToInt16(_curVers[i]) < Convert.ToInt16(_newVers[i])){
				Message.getInstance.ShowMsgWithUrl("当前程序有更新版本！", curVer + " → " + newVer,
                    androidversionurl);
				return;
			}
		}
	}

	private Dictionary<string, string> GetVersionMsg(){				//从服务器获取版本号及下载地址等相关操作所需数据
        // Asks the service for the keys named in this comma-separated list; a null result makes
        // CheckVersion log an error and skip the check.
        Dictionary<string, string> vers = GlobleMessage.GetServicesHashTable2(
            "iosversion,androidversion,androidminiversion,iosminiversion,androidversionurl,iosversionurl");
		if(vers != null){
			return vers;
		}
		return null;
	}
	
	/// <summary>
	/// Only logs the spDate of each regular order; it changes no state.
	/// </summary>
	private void CheckSpDate(){										//输出各订单的操作日期
		for(int i = 0; i < GlobleMessage.Orders.Count; i++) {
			string _tmp = GlobleMessage.Orders[i].spDate;			//订单操作日期
			DebugScript.debug("spDate : " + _tmp);
		}
	}
	
	private void EnableFirstCheck(){								//启动列表界面初始化对象状态确认脚本
		GameObject.Find("PublicManage").GetComponent<isFstCheck>().enabled = true;
	}
}
