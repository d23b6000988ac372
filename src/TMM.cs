/*
 * Shows a single movie, productName_0.mp4, on the child named after the product, and toggles it on
 * each click between its place on the target and a full-view layout parented to the AR camera.
 * AppearModel records the starting rotation and starts the movie if its file exists, together with
 * looping animations and audio. DisappearModel returns the object to its target pose, hides the
 * video child and pauses playback.
 */
using UnityEngine;

public class TMM : MonoBehaviour,ISignPersonality
{

    bool isTweenIng;

    AudioSource CirculationSource;
    Animation[] circulationAnimation;
	
	VideoPlaybackBehaviour video;
	
    string productName;
	
	string[] movieName = new string[1];
	
	int movieIndex;

    bool isFullScreen;

    Transform ARCamTra;

    Vector3 InitRot;

    public void Init()
    {

        movieName[0] = productName + "_" + 0 + ".mp4";

        ARCamTra = GameObject.Find("ARCamera").transform;
    }
    public void Free()
    {
    }

    public void AppearModel(string productName, GameObject theProductObj, string orderlistid)
    {     
        this.productName = productName;
        Init();

        // InitRot is taken before any toggle, so setInitScale can restore the pose on the target.
        InitRot = transform.localEulerAngles;
        isFullScreen = false;

        if (FileManage.FileExists(ARGlobleManager.TexturePath + orderlistid + "/" + movieName[0]))
        {
            if (gameObject.transform.FindChild(productName).gameObject.GetComponent<VideoPlaybackBehaviour>() == null)
            {
                video = gameObject.transform.FindChild(productName).gameObject.AddComponent<VideoPlaybackBehaviour>();
            }
            else
            {
                video = gameObject.transform.FindChild(productName).gameObject.GetComponent<VideoPlaybackBehaviour>();
            }

            video.AutoPlay = true;
            video.m_isLoopPlay = true;
            video.isScaleToFitTargetSize = false;

            if (video != null)
            {
                video.ReloadPlay(ARGlobleManager.TexturePath + orderlistid + "/" + movieName[0], false);
            }
        }
        circulationAnimation = gameObject.GetComponentsInChildren<Animation>();
        if (circulationAnimation != null)
        {
            for (int i = 0; i < circulationAnimation.Length; i++)
            {
                circulationAnimation[i].playAutomatically = true;
                circulationAnimation[i].Play();
            }
        }

        //循环声音
        CirculationSource = gameObject.GetComponent<AudioSource>();
        if (CirculationSource != null)
        {
            CirculationSource.loop = true;
            CirculationSource.Play();
        }
    }

    void firstITweenComplate()
    {
        isTweenIng = false;
    }

    public void DisappearModel()
    {
        setInitScale();
        // setInitScale runs first, so the object is back under the product object before its video
        // child is hidden.
        gameObject.transform.FindChild(productName).gameObject.renderer.enabled = false;

		Debug.Log("aaaa");
		video = gameObject.GetComponentInChildren<VideoPlaybackBehaviour>();
		if (video != null)
			video.PauseVideo();
        for (int i = 0; i < circulationAnimation.Length; i++)
        {
            circulationAnimation[i].Stop();
        }
		//循环声音
        if (CirculationSource != null)
        {
            CirculationSource.Stop();
        } 
		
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

    void setInitScale()
    {
        // Returns the object to the scene object named after the product with zero offset, the
        // recorded rotation and unit scale.
        gameObject.transform.parent = GameObject.Find(productName).transform;
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localEulerAngles = InitRot;
        gameObject.transform.localScale = new Vector3(1,1,1);
        isFullScreen = false;
    }

    void setLargestScale()
    {
        // Width scale tracks the screen aspect: on 1920 by 1080, 1920/1080 × 8.3 ≈ 14.76, so the
        // scale becomes (14.76, 10, 8.3).
        float bl = (float)Screen.width / Screen.height * 8.3f;

        // Parented to the camera 7.7 units in front and turned -90 degrees about x, the object
        // stays fixed in view whatever the target does.
        gameObject.transform.parent = ARCamTra;
        gameObject.transform.localPosition = new Vector3(0, 0, 7.7f);
        gameObject.transform.localEulerAngles = new Vector3(-90, 0, 0);
        gameObject.transform.localScale = new Vector3(bl, 10, 8.3f);
        isFullScreen = true; 
    }

    void Update () 
    {     
		if(Input.GetMouseButtonDown(0))
		{		
			// isFullScreen decides the direction of each toggle, and both scale methods set it.
			if(!isFullScreen)
			{
				setLargestScale();
			}
			else
			{
				setInitScale();
			}
			VideoPlaybackBehaviour videoBehaviour = gameObject.GetComponentInChildren<VideoPlaybackBehaviour>();
			print("viedo  "+videoBehaviour);
			if(videoBehaviour != null)
			{
                print(movieName[movieIndex]);
			}
		}
    }
}
