/*
 * Drives one album card in a list. InitInfo fills the four card faces (normal, details, delete,
 * share) from an Order, picks the start button's mode from the order's missing files, and
 * subscribes ClickButton to the list view's click event. ClickButton turns the name of the pressed
 * child into one of several actions: a face change through RotateCard, delete confirmation, saving
 * images, opening the album, or a download. A download starts in StartDownloadFiles and
 * BeginDownLoad queues the missing files on the native side. Update then polls AndroidCallback
 * statics to move first a file-count bar and then a byte bar. While the static
 * AlbumCardsCtrl.isDownloading is set, no card's ClickButton starts another download.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AlbumCard : MonoBehaviour {	
	
	/// <summary>
	/// Files the order still lacks, as returned by Order.CheckFile in InitInfo; its count is the
	/// denominator of the file-count progress, and it is the list handed to BeginDownLoad.
	/// </summary>
	List<FileStyle> lostFile = new List<FileStyle>();
	Order thisOrder = new Order();
	public enum AlbumState{Normal, Details, Delete, Share};
	AlbumState currentState = AlbumState.Normal;
	
	public enum BtnState{StartDownload, HaveUpdate, Checking, CancelDownload, StartView};

	public GameObject NormalCard, DetailCard, DeleteCard, ShareCard;
	public GameObject button_icon_view, button_icon_down, button_icon_loading;
	public GameObject DownloadBar, DownloadBar2;
	public GameObject btn_clean, btn_delete, confirmButton1, confirmButton2;

	enum DeleteState{none, Clean, Delete};
	DeleteState curDelState = DeleteState.none;
	public MeshRenderer faceMR, faceMR2, faceMR3, faceMR4;
	public TextMesh nameTm, emailTm, btnTxtTm, companyTm, timeTm, cacheTm;
	public TextMesh nameTm2, emailTm2, sceneCountTm, containScenesTm;
	public TextMesh nameTm3, emailTm3, txtTm;
	public TextMesh nameTm4, emailTm4;
	string facePicPath, albumName, emailAdd, companyName, cacheSize;
	/// <summary>
	/// Bytes already cached for the order when InitInfo ran; it is added to both sides of the byte
	/// progress ratio in Update.
	/// </summary>
	long curExistFilesSize;
	string balanceDate;
	/// <summary>
	/// Commodity names joined for the details face, three per line; ScrollSceneText pages through
	/// it.
	/// </summary>
	string sceneStr = string.Empty;
	int albumType, themeColorIndex;
	BtnState btnstate;
	
	/// <summary>
	/// Set only while this card's own download runs; Update does nothing without it.
	/// </summary>
	bool isDownloading = false;

	void Start()
	{
		DownloadBar.SetActive(false);
		DownloadBar2.SetActive(false);
	}
	
	void Update()
	{		
		if(isDownloading){
			// A non-zero total means the native side has sized the queue, so the file-count bar
			// gives way to the byte bar and the button becomes a cancel button.
			if(btnstate == BtnState.Checking && AndroidCallback.totalSize != 0L){
				DownloadBar.SetActive(true);
				DownloadBar2.SetActive(false);
				SetBtnState(BtnState.CancelDownload);
			}
			if(btnstate == BtnState.Checking){
				int totalCount = lostFile.Count;
				// Files finished so far, e.g. 3 of 12 missing files gives 0.25; the ratio is
				// skipped when nothing is missing.
				int completedCount = System.Convert.ToInt32(AndroidCallback.filesNum);
				if(totalCount !=0){
					float curProgress = (float)completedCount / totalCount;
					UpdateDownloadBar2(curProgress);
				}
			}
			if(btnstate == BtnState.CancelDownload){
				long curTotal = AndroidCallback.totalSize;
				long curComplete = AndroidCallback.curDownloadSize;
				if(curTotal != 0L){
					// Cached bytes count as already done, so the bar starts where the cache leaves
					// off: with 30 MB cached and 10 of 20 MB downloaded, (30+10)/(30+20) = 0.8.
					float curProgress = (float)(curExistFilesSize + curComplete)  / (curExistFilesSize + curTotal);
					UpdateDownloadBar(curProgress);
				}
			}

		}
	}
	
	/// <summary>
	/// Must run before the card is clicked: it sets thisOrder, lostFile and sceneStr, which the
	/// other methods read, and it registers ClickButton with the list view.
	/// </summary>
	public void InitInfo(Order order)
	{
		thisOrder = order;
		facePicPath = GlobleMessage.proFilePath + "/" + order.twoCode + "/SmallImage.jpg";
		// The face picture loads in a coroutine that does nothing if the file is absent.
		StartCoroutine(LoadFacePic(facePicPath));

		albumName = order.name + "的相册";
		// Only the part of order.name before the first ':' is shown; a name without ':' is used
		// whole.
		albumName = order.name.Split(':')[0] + "的相册";
		emailAdd = order.email;
		companyName = order.companyName;
		balanceDate = order.balanceDate.ToString("yyyy年MM月dd日");
		curExistFilesSize = order.cacheSize();
		// The size is divided by 1024 twice and shown with two decimals, e.g. 5242880 becomes
		// "5.00 MB".
		cacheSize = (curExistFilesSize / 1024f / 1024f).ToString("F2") + " MB";

		SetText(nameTm, albumName);
		SetText (emailTm, emailAdd);
		SetText (companyTm, companyName);
		SetText (timeTm, balanceDate);
		SetText (cacheTm, cacheSize);

		lostFile = new List<FileStyle>();
		lostFile = order.CheckFile();
		// An order with nothing missing is ready to view; otherwise the button offers a download.
		if(lostFile.Count == 0)
			SetBtnState(BtnState.StartView);
		else
			SetBtnState(BtnState.StartDownload);
		
		SetText (nameTm2, albumName);
		SetText (emailTm2, emailAdd);
		int numCount = 3;
		for(int i=0; i<order.Commoditys.Count; i++){
			string str = order.Commoditys[i].commodityName;
			// Every third name ends a line and the others are followed by an ideographic space, so
			// seven names give lines of three, three and one.
			if((i+1) % numCount == 0)
				sceneStr += str+"\n";
			else
				sceneStr += str+"\u3000";
		}
		SetText (sceneCountTm, "包含 " + order.Commoditys.Count + " 个场景:");
		
		SetText(nameTm3, albumName);
		SetText (emailTm3, emailAdd);
		
		SetText(nameTm4, albumName);
		SetText (emailTm4, emailAdd);
		//设置主题颜色
		if(order.Commoditys.Count > 0){
			// Theme colour follows the first commodity's classId only once nothing is missing. A
			// classId outside the listed ones leaves themeColorIndex at its previous value, which
			// is 0 on a fresh card. Cards that still need a download use theme 0.
			if(btnstate == BtnState.StartView){
				albumType = order.Commoditys[0].classId;
				if(albumType == 2){//纯幻影成像
					themeColorIndex = 1;
				} else if (albumType == 10 ){//水晶
					themeColorIndex = 2;
				} else if (albumType == 3){//绚影投射
					themeColorIndex = 3;
				} else if (albumType == 19){//绚影投射
					themeColorIndex = 3;
				} else if (albumType == 21){//喜马丽雅
					themeColorIndex = 4;
				}
				GetComponent<SetThemeColor>().SetTheme(themeColorIndex);
			}else{
				GetComponent<SetThemeColor>().SetTheme(0);
			}
		}
		RegistClickButtonFuc(true);
	}

	/// <summary>
	/// Hides all three icons first, then shows at most one and records the new state; HaveUpdate
	/// and CancelDownload show no icon.
	/// </summary>
	void SetBtnState(BtnState state){
		button_icon_view.SetActive(false);
		button_icon_down.SetActive(false);
		button_icon_loading.SetActive(false);

		if( state == BtnState.StartDownload){
			SetText(btnTxtTm, "下载");
			button_icon_down.SetActive(true);
			btnstate = BtnState.StartDownload;
			return;
		}
			
		if(state == BtnState.HaveUpdate){
			SetText (btnTxtTm, "更新");
			btnstate = BtnState.HaveUpdate;
			return;
		}
		
		if(state == BtnState.StartView){
			SetText(btnTxtTm, "观赏");
			button_icon_view.SetActive(true);
			btnstate = BtnState.StartView;
			return;
		}
		
		if(state == BtnState.Checking){
			SetText(btnTxtTm, "请稍候");
			button_icon_loading.SetActive(true);
			// The spin coroutine ends by itself once a later state hides the loading icon.
			StartCoroutine(ShowLoadingIcon());
			btnstate = BtnState.Checking;
			return;
		}
		if(state == BtnState.CancelDownload){
			SetText(btnTxtTm, "取消下载　");
			btnstate = BtnState.CancelDownload;
			return;
		}		
	}	
	
	void SetText(TextMesh tm,string str){
		tm.text = str;
	}
	
	/// <summary>
	/// Handler for the list view's click event; pid indexes UIEventControl.touchPoints, and obj and
	/// activeEvent are not read.
	/// </summary>
	public void ClickButton(int pid,GameObject obj,bool activeEvent){
		RaycastHit hit;
		bool IsContinue = false;
		//只有当前卡片收到射线点击
		if( GetComponent<Collider>().Raycast(UIEventControl.touchPoints[pid].ray,out hit,float.MaxValue)){
			// GetComponentsInChildren also returns the card's own BoxCollider if it has one. That
			// is why a hit on an object carrying the card's name is skipped, and the first other
			// child hit is taken as the pressed button.
			BoxCollider[] bcs = GetComponentsInChildren<BoxCollider>();
			for(int i=0; i<bcs.Length; i++){
				if(bcs[i].Raycast(UIEventControl.touchPoints[pid].ray, out hit, float.MaxValue)){
					if(hit.collider.gameObject.name != name){
						IsContinue = true;
						break;
					}
				}
			}
			if(!IsContinue)return;//一个都没点中－退出
			//开始执行点击后操作
			string bName = hit.collider.gameObject.name;
			DebugScript.debug("click " + bName);
			//下载状态
			if(isDownloading){
				if(bName == "button_start"){
					if(btnstate == BtnState.CancelDownload)
						StopDownload();
				}
				return;
			}
			//非下载状态
			if(!isDownloading){
				if(bName.Equals("button_face")){ 
					//状态切换到详细
					ChangeAlbumState(AlbumState.Details);	
				}
				else if(bName.Equals("button_start")){ 
					
					// A download on any card blocks view, download and update from this card.
					if(AlbumCardsCtrl.isDownloading)return;
					//开始观赏 或 开始下载 或 更新数据
					if(btnstate == BtnState.StartDownload){
						if(AlbumCardsCtrl.isNeedUpdate){//如果需要app升级
							Message.getInstance.ShowMsgToUrl("此程序版本过低","请及时更新到最新版本,以免影响您的使用。",AlbumCardsCtrl.androidversionurl);
							return;
						}
						SetBtnState( BtnState.Checking);
						StartCoroutine( StartDownloadFiles());
						return;
					}
					if(btnstate == BtnState.HaveUpdate){
						// An update discards the cached files before downloading lostFile again.
						thisOrder.CleanCache();
						SetBtnState( BtnState.Checking);
						StartCoroutine( StartDownloadFiles());
						return;
					}
					if(btnstate == BtnState.StartView){
						GameObject.Find("PublicManage").GetComponent<AlbumCardsCtrl>().OpenAlbum(thisOrder);
						return;
					}
				}
				else if(bName.Equals("button_share")){
					//只有在已下载状态才能进入
					if(btnstate == BtnState.StartView)
						ChangeAlbumState(AlbumState.Share);
				}
				else if(bName.Equals("button_back")){
					ResetButtonState();//重置删除状态的按钮状态
					ChangeAlbumState(AlbumState.Normal);
				}
				else if(bName.Equals("button_manage")){
					// The manage face cannot be opened while any card downloads.
					if(!AlbumCardsCtrl.isDownloading)
						ChangeAlbumState(AlbumState.Delete);
				}
				else if(bName.Equals("button_OK")){
					ConfirmDelete(1);
				}
				else if(bName.Equals("button_cancel")){
					ConfirmDelete(2);
				}
				else if(bName.Equals("button_clean")){//清理缓存
					ConfirmDelete(0);
					// ConfirmDelete(0) only swaps in the confirm buttons; curDelState remembers
					// which action button_OK will run.
					curDelState = DeleteState.Clean;
				}
				else if(bName.Equals("button_delete_album")){//删除相册
					ConfirmDelete(0);
					curDelState = DeleteState.Delete;
				}
				else if(bName == "button_save"){					
					//保存图片到相册
					string orderId = thisOrder.twoCode;
					// Two per-order images and each commodity's marker image are copied to the
					// device gallery only if they exist, and the card then turns back to the
					// normal face.
					if(FileManage.FileExists(GlobleMessage.proFilePath + orderId +"/c_inv" + orderId +".jpg")){
						UnityCallAndroid.CopyPicToDCIM(GlobleMessage.proFilePath + orderId +"/c_inv" + orderId +".jpg", "c_inv"+ orderId+".jpg");
					}
					if(FileManage.FileExists(GlobleMessage.proFilePath + orderId +"/c_ord" + orderId +".jpg")){
						UnityCallAndroid.CopyPicToDCIM(GlobleMessage.proFilePath + orderId +"/c_ord" + orderId +".jpg", "c_ord"+ orderId+".jpg");
					}
					for(int i=0; i<thisOrder.Commoditys.Count; i++){
						if(FileManage.FileExists(GlobleMessage.proFilePath + thisOrder.twoCode + "/" +thisOrder.Commoditys[i].markNumber + ".jpg"))
							UnityCallAndroid.CopyPicToDCIM(GlobleMessage.proFilePath + thisOrder.twoCode + "/" +thisOrder.Commoditys[i].markNumber + ".jpg", thisOrder.Commoditys[i].markNumber + ".jpg");
					}
					DebugScript.debug("Saved QRCode & MarkImage to DCIM");
					ChangeAlbumState(AlbumState.Normal);
				}				
					
			}
		}
	}
	
	
	IEnumerator LoadFacePic(string path){
		if(!FileManage.FileExists(path) )
			yield break;
		WWW www = new WWW("file:///" + path);			
		yield return www;
		if(www.isDone){
			faceMR.material.mainTexture =  www.texture;
			faceMR2.material.mainTexture =  faceMR.material.mainTexture;			
			faceMR3.material.mainTexture =  faceMR.material.mainTexture;
			faceMR4.material.mainTexture =  faceMR.material.mainTexture;
		}
		www = null;
	}
	

	void ChangeAlbumState(AlbumState state){
		StartCoroutine(RotateCard(state));
	}
	//状态调度
	IEnumerator RotateCard(AlbumState state){
		//旋转动画
		if(currentState == AlbumState.Normal){
			// The card turns for 0.15 s to edge-on, snaps to the opposite edge-on angle and turns
			// back to 0. The faces are swapped in the same frame as the snap, while the card is
			// edge-on.
			iTween.RotateTo(gameObject,iTween.Hash("y",90,"time",0.15f,"easeType",iTween.EaseType.linear));
			yield return new WaitForSeconds(0.15f);
			gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0,-90,0));
			iTween.RotateTo(gameObject,iTween.Hash("y",0,"time",0.15f,"easeType",iTween.EaseType.linear));
		}
		else{
			iTween.RotateTo(gameObject,iTween.Hash("y",-90,"time",0.15f,"easeType",iTween.EaseType.linear));
			yield return new WaitForSeconds(0.15f);
			gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0,90,0));
			iTween.RotateTo(gameObject,iTween.Hash("y",0,"time",0.15f,"easeType",iTween.EaseType.linear));
		}
		
		//各种状态＝区别
		if(state == AlbumState.Normal){
			NormalCard.SetActive(true);
			DetailCard.SetActive(false);
			DeleteCard.SetActive(false);
			ShareCard.SetActive(false);
			currentState = AlbumState.Normal;
			
			// Returning to the normal face stops all coroutines on this script, such as the
			// scene-text pager, and blanks the paged text.
			StopAllCoroutines();
			SetText (containScenesTm, string.Empty);
		}
		// The details face opens only from the normal face; asked from another face, the card
		// still spins but keeps its face.
		if(state == AlbumState.Details && currentState == AlbumState.Normal){
			NormalCard.SetActive(false);
			DetailCard.SetActive(true);
			DeleteCard.SetActive(false);
			ShareCard.SetActive(false);
			currentState = AlbumState.Details;
			StartCoroutine(ScrollSceneText());
			
		}
		if(state == AlbumState.Delete){
			NormalCard.SetActive(false);
			DetailCard.SetActive(false);
			DeleteCard.SetActive(true);
			ShareCard.SetActive(false);
			currentState = AlbumState.Delete;
		}
		if(state == AlbumState.Share){
			NormalCard.SetActive(false);
			DetailCard.SetActive(false);
			DeleteCard.SetActive(false);
			ShareCard.SetActive(true);
			currentState = AlbumState.Share;
		}
	}
	//删除二次确认
	void ConfirmDelete(int type){
		// Type 0 shows the confirm pair. Type 1 runs the action stored in curDelState, or nothing
		// if none. Type 2 restores the action buttons and forgets the choice.
		if(type.Equals(0)){
			btn_clean.SetActive(false);
			btn_delete.SetActive(false);
			confirmButton1.SetActive(true);
			confirmButton2.SetActive(true);
		}
		if(type.Equals(1)){
			if(curDelState == DeleteState.Clean)
				CleanCache();
			if(curDelState == DeleteState.Delete)
				DeleteAlbum();
		}
		if(type.Equals(2)){
			btn_clean.SetActive(true);
			btn_delete.SetActive(true);
			confirmButton1.SetActive(false);
			confirmButton2.SetActive(false);
			curDelState = DeleteState.none;
		}		
	}
	
	void CleanCache(){
		DebugScript.debug("state1: Clean Cache!");
		thisOrder.CleanCache();
		BackAndReload();
	}
	
	void DeleteAlbum(){
		DebugScript.debug("state2: Delete Album!");
		//删除本地文件
		string path = GlobleMessage.proFilePath + thisOrder.twoCode;
		if(FileManage.DirectoryExists(path))
			FileManage.DeleteDirectory(path);
		//如果其他款相册都已删除，删除helps和category
		if(GlobleMessage.Orders.Count == 1){
			// When this is the only order left in GlobleMessage.Orders, the shared commodity data
			// folder is removed too.
			string path2 = GlobleMessage.commoditysDataPath;
			if(FileManage.DirectoryExists(path2))
				FileManage.DeleteDirectory(path2);
		}
		BackAndReload();
	}
	
	void CheckOrderUpdate(){		
		thisOrder.UpdateFile();
	}

	/// <summary>
	/// Resets the file-count bar to empty and raises both download flags. Two frames then end
	/// before the files are queued, so the bar and waiting label are rendered first.
	/// </summary>
	IEnumerator StartDownloadFiles(){		
		DownloadBar2.transform.GetChild(0).localScale = new Vector3(0f,1f,1f);
		DownloadBar2.SetActive(true);
		isDownloading = true;
		AlbumCardsCtrl.isDownloading = true;
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		BeginDownLoad(lostFile);    
	}
	
	IEnumerator ShowLoadingIcon(){
		// Spins the loading icon at 360 degrees per second about z until the icon is hidden.
		while(button_icon_loading.activeSelf){
			button_icon_loading.transform.Rotate(new Vector3(0,0,1), 360*Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}
		if(!button_icon_loading.activeSelf)			
			yield break;
	}
	
	/// <summary>
	/// Requests storage settings from GlobleMessage.downloadsOrder using the order id and the
	/// balance date formatted as yyMMdd.
	/// </summary>
	void BeginDownLoad(List<FileStyle> files){
		//时间转码
		string timeCode = thisOrder.balanceDate.ToString("yyMMdd");		
		//请求远程资源清单
		Dictionary<string,string> orderParam = GlobleMessage.downloadsOrder(thisOrder.orderid.ToString(),timeCode);
		
		// A null reply reports "error" and an empty one reports "max" to AlbumCardsCtrl; both
		// clear the download flags without queuing anything.
		if(orderParam == null){
			AlbumCardsCtrl.isDownloading = false;
			isDownloading = false;
			GameObject.Find("PublicManage").GetComponent<AlbumCardsCtrl>().DownloatBack("error");
			return;
		}
		if(orderParam.Count == 0){
			AlbumCardsCtrl.isDownloading = false;
			isDownloading = false;
			GameObject.Find("PublicManage").GetComponent<AlbumCardsCtrl>().DownloatBack("max");
			return;
		}
		// The four OSS settings from the reply initialise the native downloader before any file is
		// queued.
		string[] OssInfo = {orderParam["ossbucketName"],orderParam["ossaccessId"],orderParam["ossaccessKey"],orderParam["osshttp"]};
		UnityCallAndroid.InitOss(OssInfo);
		//添加下载队列
		List<string[]> list = new List<string[]>();		
		foreach(FileStyle fsg in files){
			// Each queued entry is four strings: a literal "a", the server path, the file name and
			// the local path.
			list.Add(new string[] { "a", fsg.servicePath, fsg.fileName, fsg.localPath});
		}		
		foreach(string[] item in list){
			string tmpStr = string.Empty;
			for(int i=0; i<item.Length; i++){
				// The log line puts '|' before every field.
				tmpStr += "|"+item[i];
			}
			DebugScript.debug(tmpStr);
			UnityCallAndroid.DownLoadList(item);
		}	
		// The native download starts only after the whole queue has been passed in.
		UnityCallAndroid.BeginDownload();		
	}
	
	/// <summary>
	/// Scales the bar's first child on x to the progress, clamped at 1.
	/// </summary>
	void UpdateDownloadBar(float progress){
		if(progress<1.0f){
			DownloadBar.transform.GetChild(0).localScale = new Vector3(progress,1f,1f);
		}else{
			DownloadBar.transform.GetChild(0).localScale = new Vector3(1f,1f,1f);//上次用于下载
		}
	}
	
	void UpdateDownloadBar2(float progress){
		if(progress<1.0f){
			DownloadBar2.transform.GetChild(0).localScale = new Vector3(progress,1f,1f);
		}else{
			DownloadBar2.transform.GetChild(0).localScale = new Vector3(1f,1f,1f);//上次用于下载
		}
	}

	
	
	void StopDownload(){		
		UnityCallAndroid.CancelDownload();
		// Zeroing the static counters keeps a later download in the Checking phase until the
		// native side reports a new total.
		AndroidCallback.curDownloadSize = 0;
		AndroidCallback.totalSize = 0;
		DownloadBar.transform.GetChild(0).localScale = new Vector3(0f,1f,1f);//重置
		BackAndReload();
	}
	
	/// <summary>
	/// Clears this card's flag and the global download flag, then asks AlbumCardsCtrl.CheckAndShow
	/// to refresh; clean, delete and cancel all end here.
	/// </summary>
	void BackAndReload(){
		ResetButtonState();
		isDownloading = false;
		AlbumCardsCtrl.isDownloading = false;
		GameObject.Find("PublicManage").GetComponent<AlbumCardsCtrl>().CheckAndShow();
	}
	
	void ResetButtonState(){
		btn_clean.SetActive(true);
		btn_delete.SetActive(true);
		confirmButton1.SetActive(false);
		confirmButton2.SetActive(false);
	}
	
	/// <summary>
	/// Adds or removes ClickButton on ListViewHandle's sendEventMessage; InitInfo adds it.
	/// </summary>
	void RegistClickButtonFuc(bool isReg){
		ListViewHandle listView = GameObject.Find("ListViewHandle").GetComponent<ListViewHandle>();
		if(isReg)
			listView.sendEventMessage += this.ClickButton;
		else
			listView.sendEventMessage -= this.ClickButton;
	}
	
	IEnumerator ScrollSceneText(){
		// Splits sceneStr into lines and packs them seven to a page.
		string[] lineTexts = sceneStr.Split('\n');		
		for(int i=0; i<lineTexts.Length; i++){
			lineTexts[i] += "\n";
		}
		// For example, 10 lines give ceil(10/7) = 2 pages.
		int maxpageNum = Mathf.CeilToInt(lineTexts.Length / 7.0f);
		string[] pageTexts = new string[maxpageNum];
		int pageIndex = 0;
		for(int i=0; i<lineTexts.Length; i++){
			pageTexts[pageIndex] += lineTexts[i];
			if((i+1) % 7 == 0)
				pageIndex += 1;
		}
		int curpageNum = 1;

		while(true){
			// The index starts at 1 and advances before use, so with 2 pages, page 0 shows first,
			// then page 1, each for four seconds, wrapping without end.
			curpageNum ++;
			curpageNum = curpageNum % maxpageNum;
			SetText(containScenesTm, pageTexts[curpageNum]);
			yield return new WaitForSeconds(4.0f);
		}		
	}
	
}
