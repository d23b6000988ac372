/*
 * Runs as the per-product behaviour for signs whose mode selects this component, driving movie
 * planes, looping animations and sound. AppearModel stores the product and order ids and calls
 * Init, which counts movie planes and clips from the scene and attaches a FadeTex. It then starts
 * clip 0 on every plane. A left click cycles to the next plane and clip, and DisappearModel pauses
 * and stops everything. Update and DisappearModel rely on the arrays and FadeTex that Init
 * creates.
 */
using System;
using UnityEngine;
public class TVMD : MonoBehaviour, ISignPersonality {
	private bool isTweenIng;
	private int MoviePlanCount;//视频面个数
	private int MovieCount;//视频个数
	private int planeIndex;//当前视频面
	private int TextureCount;
	private string productName;
	private AudioSource CirculationSource;//通用音效
	private Animation[] circulationAnimation;//通用动画

	private VideoPlaybackBehaviour[] video;
	private string orderlistid;
	private string[] movieName;
	private int movieIndex = 0;
	
	private FadeTex fade;

	/// <summary>
	/// Plane count comes from the children of "MovieCount" and clip count from the children of
	/// "individuation". For example, product "A" with three children gives A_0.mp4 to A_2.mp4.
	/// </summary>
	public void Init() {
		MoviePlanCount = GameObject.Find ("MovieCount").transform.childCount;
		video = new VideoPlaybackBehaviour[MoviePlanCount];
		TextureCount = GameObject.Find ("individuation").transform.childCount;
		movieName = new string[TextureCount];
		MovieCount = TextureCount;
		for (int i = 0; i < TextureCount; i++) {
			movieName[i] = productName + "_" + i + ".mp4";		
		}
		fade = gameObject.AddComponent<FadeTex>();
		fade.Init(string.Empty, TextureCount, productName, orderlistid, false);
	}
	public void Free() {
		
	}
	/// <summary>
	/// The ids are stored before Init because Init builds the clip names from productName and hands
	/// orderlistid to FadeTex. Only clip 0's existence is checked before every plane is told to
	/// play it.
	/// </summary>
	public void AppearModel (string productName, GameObject theProductObj, string orderlistid) {
		this.orderlistid = orderlistid;
		this.productName = productName;
		Init ();
		if (FileManage.FileExists(ARGlobleManager.TexturePath + orderlistid + "/" + movieName[0])) {
			for (int i = 0;i < MoviePlanCount;i++) {
				if(GameObject.Find(productName).transform.FindChild("Movie" + i).gameObject.GetComponent<VideoPlaybackBehaviour>() == null) {
				video[i] = GameObject.Find(productName).transform.FindChild("Movie" + i).gameObject.AddComponent<VideoPlaybackBehaviour>();
				Debug.Log(video);
				}else{
					video[i] = GameObject.Find(productName).transform.FindChild("Movie" + i).gameObject.GetComponent<VideoPlaybackBehaviour>();
				}

				if(video[i] != null) {
					movieIndex = 0;
					video[i].m_isLoopPlay = true;
					video[i].isScaleToFitTargetSize = false;
					Debug.Log ("play");
					video[i].ReloadPlay(ARGlobleManager.TexturePath + orderlistid + "/" + movieName[movieIndex], false);
				}
			}
		}

		
		// Every Animation under the model is set to play automatically and started, so it keeps
		// running in a loop.
		circulationAnimation = gameObject.GetComponentsInChildren<Animation>();
		if(circulationAnimation != null){
			for(int i = 0;i < circulationAnimation.Length;i++){
				circulationAnimation[i].playAutomatically = true;
				circulationAnimation[i].Play();
			}		
		}
		
		CirculationSource = gameObject.GetComponent<AudioSource>();
		if(CirculationSource != null){
			CirculationSource.loop = true;
			CirculationSource.Play();
		}
	}


	/// <summary>
	/// The videos are paused rather than stopped, so playback can resume from where it was.
	/// </summary>
	public void DisappearModel () {
		UnityEngine.Debug.Log("aaaa");
		for(int i = 0;i < MoviePlanCount;i ++) {
			if (video[i] != null) video[i].PauseVideo();
		}
	
		for(int i = 0;i < circulationAnimation.Length;i++){
			circulationAnimation[i].Stop();	
		}
		
		if(CirculationSource != null){
			CirculationSource.Stop();	
		}

		fade.Free ();
	}
	public void InteractModel () {
		
	}
	public void destroy() {
		UnityEngine.Object.Destroy (this);
	}


	
	void Start() {
		
	}
	
	/// <summary>
	/// Each click advances plane and clip together, each wrapping on its own. With 2 planes and 3
	/// clips, starting at (0,0), clicks give (1,1), (0,2), (1,0). The fade runs even when the
	/// chosen clip file is missing.
	/// </summary>
	void Update() {
		if (UnityEngine.Input.GetMouseButtonDown (0)) {
			planeIndex++;
			movieIndex++;
			if(movieIndex > MovieCount - 1) {
				movieIndex = 0;
			}
			if(planeIndex > MoviePlanCount - 1) {
				planeIndex = 0;
			}
			if (video[planeIndex] != null && FileManage.FileExists(ARGlobleManager.TexturePath + orderlistid + "/" + movieName[movieIndex])) {
				video[planeIndex].ReloadPlay(ARGlobleManager.TexturePath + orderlistid + "/" + movieName[movieIndex], false);
			}
			fade.ToFade();
		}
	}
}
