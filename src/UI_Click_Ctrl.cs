/*
 * Drives the AR screen's button bar by raycasting through the UI camera on mouse down and up and
 * matching collider names against the button objects. A press grays the hit button's sprite. A
 * release on the same collider runs its action: toggling the tool group, switching the Vuforia
 * camera, saving a watermarked screenshot, starting or stopping ShareREC recording, opening the
 * gallery, toggling scene choice, or closing a message. BeginRecord and StopRecord are reached
 * only through the IsRecording setter. clickName ties each release to the press before it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using Vuforia;

public class UI_Click_Ctrl : MonoBehaviour {
	
	public Camera UICam;
	public GameObject button_tolist;
	public GameObject button_more;
	
	public GameObject btn_On_Off;
	public GameObject btn_switchCam;
	public GameObject btn_takePhoto;
	public GameObject btn_recordVideo;
	public GameObject btn_stopRecord;
	public GameObject btn_toGallery;
	public GameObject btn_choiceScene;
	public Texture waterMark;
	public GameObject videoMark;
	public GameObject facetoMark;
	public Message msgWindow;

	/// <summary>
	/// Cached in Start. ResetSRColor writes all six, so every one of these button objects must
	/// carry a SpriteRenderer.
	/// </summary>
	private SpriteRenderer OnOffSR, switchCamSR,takePhotoSR,recordVideoSR,stopRecordSR,toGallerySR;
	public GameObject toolButtonsGo;
	
	private AudioSource audioCam;
	private string savePicPath;
	
	public Transform yincangTf;
	
	private string clickName;
	/// <summary>
	/// Read by OnGUI, and true only across the frame in which CaptureScreenshot reads the pixels.
	/// </summary>
	private bool showWaterMark = false;

	private bool isRecording;
	/// <summary>
	/// Setting true begins recording and false stops it; assigning the same value again repeats
	/// that action.
	/// </summary>
	private bool IsRecording {
		get { return isRecording;}
		set{
			isRecording = value;
			if(isRecording) {
				BeginRecord();
			} else {
				StopRecord();
			}
		}
	}
	
	void Start(){
		OnOffSR = btn_On_Off.GetComponent<SpriteRenderer>();
		switchCamSR = btn_switchCam.GetComponent<SpriteRenderer>();
		takePhotoSR = btn_takePhoto.GetComponent<SpriteRenderer>();
		recordVideoSR = btn_recordVideo.GetComponent<SpriteRenderer>();
		stopRecordSR = btn_stopRecord.GetComponent<SpriteRenderer>();
		toGallerySR = btn_toGallery.GetComponent<SpriteRenderer>();
		
		savePicPath =GlobleMessage.myPhotosPath;
		audioCam = this.gameObject.AddComponent<AudioSource>();
		audioCam.clip = Resources.Load("audio/camera") as AudioClip;
		audioCam.playOnAwake = false;
	}
	
	// Update is called once per frame
	void Update () {
		// firstTimeCtrl clears GlobleMessage.UIEvent while its tips run, and all button input is
		// ignored until it is set again.
		if(!GlobleMessage.UIEvent) return;
		if(Input.GetMouseButtonDown(0))
		{
			RaycastHit hit;
			Ray ray = UICam.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray, out hit))
			{
				string objName = hit.collider.name;
				ClickDown(objName);
				clickName = objName;
			}
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			// Colors reset on every release, even one that ends off all buttons.
			ResetSRColor();
			RaycastHit hit;
			Ray ray = UICam.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray, out hit))
			{
				// An action fires only when the release hits the same collider name as the press,
				// so dragging off a button cancels it.
				if(hit.collider.name == clickName)
				{
					Click(clickName);		
					clickName = string.Empty;
				}
			}
		}
	}	
	
	void OnGUI()
	{
		if(showWaterMark)
		{
			if(waterMark != null)
			{
				// GUI y grows downward, so this rect fills the bottom-right corner. For example,
				// on 1920x1080 it sits at (1536, 810) with size 384x270.
				GUI.DrawTexture(new Rect(Screen.width*4/5, Screen.height*3/4, Screen.width/5, Screen.height/4),waterMark,ScaleMode.ScaleToFit);
			}
		}
	}
	
	
	void ClickDown(string name)
	{
		if(name == btn_On_Off.name)
		{
			SetColorGray(OnOffSR);
		}
		else if(name == btn_switchCam.name)
		{
			SetColorGray(switchCamSR);
		}
		else if (name == btn_takePhoto.name)
		{
			SetColorGray(takePhotoSR);
		}
		else if(name == btn_recordVideo.name)
		{
			SetColorGray(recordVideoSR);
		}
		else if(name == btn_stopRecord.name)
		{
			SetColorGray(stopRecordSR);
		}
		else if(name == btn_toGallery.name)
		{
			SetColorGray(toGallerySR);
		}
	}
	
	void SetColorGray(SpriteRenderer sr)
	{
		sr.color = Color.gray;
	}	
	
	
	void Click(string name)
	{
		// The tool bar cannot be toggled while recording.
		if(name == btn_On_Off.name && !isRecording)
		{
			ShowTools();
		}
		else if(name == btn_switchCam.name)
		{
			SwitchCamera();
		}
		else if(name == btn_takePhoto.name)
		{
			audioCam.Play();
			StartCoroutine(CaptureScreenshot());
		}
		else if(name == btn_recordVideo.name)
		{
			IsRecording = true;
		}
		else if(name == btn_stopRecord.name)
		{
			IsRecording = false;

		}
		else if(name == btn_toGallery.name)
		{
			LoadtoGallery(savePicPath);
		}
		else if(name == btn_choiceScene.name)
		{
			// Scene choice toggles only when more than one scene exists.
			if(Btn_ChoiceScene.sceneCount > 1)
			{
				Btn_ChoiceScene.isShowContent = !Btn_ChoiceScene.isShowContent;
			}
		}
		else if(name == "buttonType2")
		{
			msgWindow.HideMsg();
		    UIGroups.Instance.group2 = true;
		}
			
	}
	
	void ResetSRColor()
	{
		OnOffSR.color = Color.white;
		switchCamSR.color = Color.white;
		takePhotoSR.color = Color.white;
		recordVideoSR.color = Color.white;
		stopRecordSR.color = Color.white;	
		toGallerySR.color = Color.white;
	}
	
	void ShowTools()
	{
		// Hiding the tools also hides the stop button. The On/Off button stays turned 180 degrees
		// while the tools are shown.
		if(toolButtonsGo.activeSelf)
		{
			btn_stopRecord.SetActive(false);
			UIGroups.Instance.group1 = false;
			
			btn_On_Off.transform.localRotation = Quaternion.Euler(new Vector3(0f,0f,0f));
		}
		else
		{
			UIGroups.Instance.group1  =true;
			
			btn_On_Off.transform.localRotation = Quaternion.Euler(new Vector3(0f,0f,180f));
		}
		
		
	}
	
	void SwitchCamera()
	{
		// Vuforia's camera is stopped and deinitialized before Init with the new direction, then
		// started again. The default direction maps to front.
		CameraDevice.Instance.Stop();
        CameraDevice.Instance.Deinit();
			if (CameraDevice.Instance.GetCameraDirection() == CameraDevice.CameraDirection.CAMERA_BACK)
			{
				CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_FRONT);
			}
			else if (CameraDevice.Instance.GetCameraDirection() == CameraDevice.CameraDirection.CAMERA_FRONT)
			{
				CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_BACK);
			}
	  		else if (CameraDevice.Instance.GetCameraDirection() == CameraDevice.CameraDirection.CAMERA_DEFAULT)
	  		{
		  		CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_FRONT);
		  	}
        CameraDevice.Instance.Start();
	}
	
	IEnumerator CaptureScreenshot()
	{

		msgWindow.HideMsg();
		//设置保存文件的文件名
		string filename = "/AI" + DateTime.Now.ToString("MMddHHmmss") + ".jpg";
		//设置文件的保存路径
		string filenamePath = savePicPath + filename;
	 
		Texture2D  screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		
		showWaterMark = true;
		// yincangTf is moved to z -100 only for the captured frame and put back right after the
		// read.
		yincangTf.localPosition = new Vector3(0,0,-100);
		// Pixels are read at the end of the frame so that the watermark drawn by OnGUI is part of
		// the image.
		yield return new WaitForEndOfFrame();
		
		screenShot.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
		
		screenShot.Apply();
		showWaterMark = false;
		yincangTf.localPosition = Vector3.zero;
		
        byte[] bytes = screenShot.EncodeToJPG();
        Destroy(screenShot);
        File.WriteAllBytes(filenamePath, bytes);
		
        // The same bytes are also written to a fixed camera folder, which is created if absent.
        string cardPath = "mnt/sdcard/DCIM/Camera/";
        if (!FileManage.DirectoryExists(cardPath)) {
                    FileManage.CreateDirectory(cardPath);
        }
        File.WriteAllBytes(cardPath + filename, bytes);
		 
		msgWindow.ShowMsg(string.Empty, "照片已保存到系统相册");
	
	}
	
	
	/// <summary>
	/// Renders one camera into a temporary RenderTexture, reads rect from it, writes Screenshot.jpg
	/// under Application.dataPath and returns the texture.
	/// </summary>
	Texture2D CaptureCamera(Camera camera, Rect rect) 
    { 
        // 创建一个RenderTexture对象 
        RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height,0); 
        // 临时设置相关相机的targetTexture为rt, 并手动渲染相关相机 
        camera.targetTexture = rt; 
        camera.Render();
        // 激活这个rt, 并从中中读取像素。 
        RenderTexture.active = rt; 
        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);// 创建一个Texture2D对象   
        screenShot.ReadPixels(rect, 0, 0);// 读取像素  
        screenShot.Apply();
        // 重置相关参数，以使用camera继续在屏幕上显示 
        camera.targetTexture = null; 
        RenderTexture.active = null;
        GameObject.Destroy(rt); 
        // 最后将这些纹理数据成一个jpg图片文件 
        byte[] bytes = screenShot.EncodeToJPG(); 
        string filename = Application.dataPath + "/Screenshot.jpg"; 
        File.WriteAllBytes(filename, bytes); 
        Debug.Log(string.Format("截屏了一张照片: {0}", filename)); 
          
        return screenShot;
    }
	
	
	void BeginRecord()
	{
		// Scaling facetoMark to zero hides it for the recording, and readyStop restores scale one.
		facetoMark.transform.localScale = Vector3.zero;  
		GameObject timeGo = Instantiate(Resources.Load("recordVideoTime"),
			                                new Vector3(0f,6.77f,0f),
			                                Quaternion.identity) as GameObject;
		timeMark = timeGo.GetComponent<RecordVideoMark>();
		timeMark.IsRecording = true;
		
		UIGroups.Instance.group2 = false;
		
		com.mob.ShareREC.startRecoring();
		
		// The stop button appears only two seconds after recording starts.
		StartCoroutine(showStopButton());
	}
	
	IEnumerator showStopButton()
	{
		yield return new WaitForSeconds(2);
		btn_stopRecord.SetActive(true);
	}
	
	void StopRecord()
	{
		btn_stopRecord.SetActive(false);	
		StartCoroutine (readyStop());
	}

	private RecordVideoMark timeMark;
	
	IEnumerator readyStop() {
		if(videoMark == null) yield break;
		SpriteRenderer sr = videoMark.GetComponent<SpriteRenderer> ();
		// videoMark fades from clear to opaque over one second, with alpha equal to elapsed
		// seconds, so 0.4 s gives alpha 0.4. It then holds for a further second before recording
		// stops.
		sr.color = new Color (1, 1, 1, 0);
		videoMark.SetActive(true);
		Color color = Color.white;
		float t1 = Time.time;		
		while(true) {
			yield return new WaitForEndOfFrame();
			float t2 = Time.time - t1;
			if(t2 < 1) {
				color.a = t2;
				sr.color = color;
			}
			else {
				yield return new WaitForSeconds(1);
				break;
			}
		}
		com.mob.FinishedRecordEvent evt = new com.mob.FinishedRecordEvent(recordFinishedHandler);
		// The handler plays the last recording once ShareREC reports the finish.
		com.mob.ShareREC.stopRecording(evt);
		videoMark.SetActive (false);
		
		if(timeMark != null) {
			// Setting false destroys the timer object.
			timeMark.IsRecording = false;
		}
		
		UIGroups.Instance.group2 = true;
		
		facetoMark.transform.localScale = Vector3.one;  
	}
	
	void LoadtoGallery(string PicPath)
	{
		// The gallery scene reads its folder from the static MyGallery.PicsDir, so it must be set
		// before the load.
		MyGallery.PicsDir = PicPath;
		Application.LoadLevel("Gallery");
	}
	
	void recordFinishedHandler(System.Exception ex)
	{
        com.mob.ShareREC.playLastRecording();
	}
	
}
