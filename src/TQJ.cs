/*
 * Fits a video to its image target and toggles it on tap between that target and a full-height
 * view in front of the AR camera. AppearModel reads the target height into the static ImageHeight
 * and aspect, measures how tall the camera's view is at 8.6 units, remembers the original parent
 * and starts the movie. The two scale methods use these stored values, and DisappearModel restores
 * the target layout, stops the video and zeroes aspect.
 */
using UnityEngine;
using System.Collections;

public class TQJ : MonoBehaviour, ISignPersonality
{
    public static float ImageHeight;    
    public static float aspect;

    string productName;

    VideoPlaybackBehaviour video; 
    string movieName;
    int movieIndex;

    bool isFullScreen;

    Vector3 InitPos;
    Vector3 InitRot;
    Vector3 InitScale;
    Transform ARCamTra;

    string orderid;

    string TexturePath;
	
	public Transform  oldParent;
    private int scale_y;

    float hscale;

    public void Init()
    {
        // Screens wider than 1.5 to 1 get 7: 16:9 is about 1.78 and gets 7, while 4:3 is about
        // 1.33 and gets 8.
        if ((float)Screen.width / Screen.height > 1.5)
        {
            scale_y = 7;
        }
        else
        {
            scale_y = 8;
        }
    }

    public void Free()
    {
    }

    IEnumerator wait(float time)
    {
        yield return new WaitForSeconds(time);
        transform.GetChild(0).renderer.enabled = true;
    }
    public void AppearModel(string productName, GameObject theProductObj, string orderid)
    {
		transform.GetChild(0).renderer.enabled = false;
        // ImageHeight and aspect are static, so every instance sees the values from the latest
        // AppearModel.
        ImageHeight = transform.parent.GetComponent<Vuforia.ImageTargetBehaviour>().GetSize().y;
        aspect = ImageHeight / 7.265625f;

        this.productName = productName;
		this.orderid= orderid;
		TexturePath=ARGlobleManager.TexturePath+orderid+"/";
        movieName=TexturePath+productName+".mp4";

        Init();

        Camera cam = GameObject.Find("ARCamera").transform.GetChild(0).camera;
        ARCamTra = cam.transform;

        // The two viewport points are the bottom-left and top-left corners at depth 8.6, so their
        // distance is the visible height there; a 60 degree vertical field of view gives about
        // 9.93, making hscale about 0.993.
        Vector3 p1 = (cam.ViewportToWorldPoint(new Vector3(0, 0, 8.6f)));
        Vector3 p2 = (cam.ViewportToWorldPoint(new Vector3(0, 1, 8.6f)));
        hscale = Vector3.Distance(p1, p2) * 0.1f;

        oldParent = transform.parent;
		print(transform.parent.name);

        InitPos = transform.localPosition;
        InitRot = transform.localEulerAngles;
        isFullScreen = false;

        if (gameObject.transform.GetChild(0).gameObject.GetComponent<VideoPlaybackBehaviour>() == null)
        {
            video = gameObject.transform.GetChild(0).gameObject.AddComponent<VideoPlaybackBehaviour>();
        }
        else
        {
            video = gameObject.transform.GetChild(0).gameObject.GetComponent<VideoPlaybackBehaviour>();
        }
        video.AutoPlay = true;
        video.m_isLoopPlay = true;
        video.isScaleToFitTargetSize = false;

        if (video != null)
        {
            video.PlayFirst(movieName, false);
        }
    }


    public void DisappearModel()
    {
        setInitScale();

        gameObject.transform.GetChild(0).gameObject.renderer.enabled = false;
		
		video = gameObject.GetComponentInChildren<VideoPlaybackBehaviour>();
		video.PauseVideo();
		video.StopVideo();
		
		aspect=0;
    }

    public void InteractModel()
    {

    }

    public void destroy()
    {
        Destroy(this);
    }

    void setInitScale()
    {
        gameObject.transform.parent = oldParent;
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localEulerAngles = InitRot;
        // The target scale grows with aspect, and x also takes in the video's aspect.
        gameObject.transform.localScale =new Vector3(0.1f * video.aspect * aspect, 0.1f * aspect,0.1f );
        isFullScreen = false;
    }

    void setLargestScale()
    {
        gameObject.transform.parent = ARCamTra;
        // 8.6 matches the depth at which hscale was measured, so the height hscale describes holds
        // at this distance.
        gameObject.transform.localPosition = new Vector3(0, 0, 8.6f);
        gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
        gameObject.transform.localScale = new Vector3(hscale * video.aspect, hscale, hscale);

        isFullScreen = true;
    }

    void Update()
    {
        if (PublicMethod.OnTouchDown())
        {
            if (!isFullScreen)
            {
                setLargestScale();
            }
            else
            {
                setInitScale();
            }
        }
    }
}
