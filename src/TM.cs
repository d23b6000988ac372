/*
 * Plays a numbered series of movies on a video surface and steps through them on each click,
 * alongside looping child animations and an audio source. Init derives the movie count from the
 * children of the scene object named individuation and builds the file names. AppearModel starts
 * the first movie only if its file exists under the order's texture folder.
 */
using UnityEngine;

public class TM : MonoBehaviour, ISignPersonality {

    bool isTweenIng;
    int TextureCount;
    string productName;
	string orderlistid;

    AudioSource CirculationSource;
    Animation[] circulationAnimation;
	
	VideoPlaybackBehaviour video;

	string[] movieName;
	int movieIndex;

	FadeTex fade;

    public void Init()
    {
        TextureCount = GameObject.Find("individuation").transform.childCount;
		movieName = new string[TextureCount];

		for(int i = 0; i<TextureCount; i++)
		{
			// With product abc and three children this gives abc_0.mp4, abc_1.mp4 and abc_2.mp4.
			movieName[i] = productName + "_" + i + ".mp4";
		}

        fade = gameObject.AddComponent<FadeTex>();
		fade.Init (string.Empty, TextureCount, productName, orderlistid, false);
    }
    public void Free()
    {
    }

    public void AppearModel(string productName, GameObject theProductObj, string orderlistid)
    {
		this.orderlistid=orderlistid;
        this.productName = productName;
        Init();

		if(FileManage.FileExists(ARGlobleManager.TexturePath + orderlistid + "/" +movieName[0]))
		{
	        // The video component sits on the child named after the product, inside the scene
	        // object of the same name; it is added on the first appearance and reused after that.
	        if(GameObject.Find(productName).transform.FindChild(productName).gameObject.GetComponent<VideoPlaybackBehaviour>() == null)
	        {
	            video = GameObject.Find(productName).transform.FindChild(productName).gameObject.AddComponent<VideoPlaybackBehaviour>();
				Debug.Log(video);
	        }
	        else
	        {
	            video = GameObject.Find(productName).transform.FindChild(productName).gameObject.GetComponent<VideoPlaybackBehaviour>();
	        }
			Debug.Log(video);
			if(video != null)
			{
				movieIndex = 0;
				video.m_isLoopPlay = true;
				video.isScaleToFitTargetSize = false;
				Debug.Log("play");
				video.ReloadPlay(ARGlobleManager.TexturePath + orderlistid + "/" +movieName[movieIndex], false);

			}
        }
        circulationAnimation = gameObject.GetComponentsInChildren<Animation>();
        if(circulationAnimation != null)
        {
            for(int i=0;i<circulationAnimation.Length;i++)
            {
                circulationAnimation[i].playAutomatically = true;
                circulationAnimation[i].Play();
            }
        }

        CirculationSource = gameObject.GetComponent<AudioSource>();
        if(CirculationSource != null)
        {
            CirculationSource.loop = true;
            CirculationSource.Play();
        }

    }

    public void DisappearModel()
    {
		Debug.Log("aaaa");
		// Pausing looks up the video among this object's own children, not through the productName
		// scene object used in AppearModel.
		video = gameObject.GetComponentInChildren<VideoPlaybackBehaviour>();
		if(video != null)
			video.PauseVideo();
		
       		 for(int i=0;i<circulationAnimation.Length;i++)
       		  {
            		circulationAnimation[i].Stop();
        		}
			//循环声音
        	if(CirculationSource != null)
        	{
            		CirculationSource.Stop();
        	}  
		
		fade.Free();

    }

    public void InteractModel()
    {

    }
    public void destroy()
    {
        Destroy(this);
    }

	void Start () 
	{	
	
	}

    void Update () 
    {
		if(Input.GetMouseButtonDown(0))
		{
			movieIndex ++;
			// The index wraps: with three movies, a click at index 2 moves it to 3, which is past
			// 2, so it resets to 0.
			if(movieIndex>TextureCount-1)
			{
				movieIndex = 0;
			}

			// A missing file skips the reload, but the fade still runs.
			if(video != null && FileManage.FileExists(ARGlobleManager.TexturePath + orderlistid + "/" + movieName[movieIndex]))
			{
				video.ReloadPlay(ARGlobleManager.TexturePath + orderlistid + "/" +movieName[movieIndex], false);

			}
			fade.ToFade();
		}
    }
		
}
