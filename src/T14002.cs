/*
 * Drives one tracked product through ISignPersonality: AppearModel stores the product name and
 * order id and calls Init. Init builds four movie paths under ARGlobleManager.PathURL and adds a
 * FadeTex when the "TextureCount" child has children. AppearModel then plays the first movie in a
 * loop on the child named after the product and starts every child animation and the looping
 * audio. Each mouse press in Update moves to the next of the four movies, wrapping from the fourth
 * back to the first, and steps the fade. DisappearModel pauses the video, stops animations and
 * audio, and frees unused assets.
 */
using System;
using UnityEngine;

public class T14002 : MonoBehaviour, ISignPersonality
{
	GameObject[] m_TexObjs;              

	int Index;                          

	/// <summary>
	/// Folder for this product's movies. It is built from productName, so it is valid only after
	/// AppearModel sets that name.
	/// </summary>
	private string moviepath;
	private string[] movieName;
	public void Free ()
	{

	}

    private int TextureCount;
    private AudioSource CirculationSource;
    private Animation[] circulationAnimation;
    private VideoPlaybackBehaviour video;
    private string orderlistid;
    private string productName;
    private FadeTex fade;
    private int movieIndex;
    public void Init ()
    {
        moviepath = ARGlobleManager.PathURL + productName + "/";
        // The four movies are numbered 0 to 3, and Update cycles movieIndex through this same
        // range.
        movieName = new string[]{ moviepath + "14002_0.mp4", moviepath + "14002_1.mp4", moviepath + "14002_2.mp4", moviepath + "14002_3.mp4" };



        // The number of children under "TextureCount" sets how many textures FadeTex handles. If
        // there are none, no FadeTex is added and fade stays unset.
        TextureCount = base.transform.FindChild("TextureCount").childCount;
        if (TextureCount > 0)
        {
            fade = base.gameObject.AddComponent<FadeTex>();
            fade.Init(string.Empty, TextureCount, productName, orderlistid, false);
        }
        
    }
	public void AppearModel (string productName, GameObject theProductObj, string orderlistid)
    {
        // Must be set before Init, which builds the movie paths from it.
        this.productName = productName;
        this.orderlistid = orderlistid;

        Init();
 
        Debug.Log(video);

        // Reuses the VideoPlaybackBehaviour on the child named after the product, or adds one if
        // there is none.
        if (base.gameObject.transform.FindChild(productName).gameObject.GetComponent<VideoPlaybackBehaviour>() == null)
        {
            video = base.gameObject.transform.FindChild(productName).gameObject.AddComponent<VideoPlaybackBehaviour>();
            Debug.Log(video);
        }
        else
        {
            video = base.gameObject.transform.FindChild(productName).gameObject.GetComponent<VideoPlaybackBehaviour>();
        }

        Debug.Log(video);
        if (video != null)
        {
            movieIndex = 0;
            video.m_isLoopPlay = true;
            
            video.isScaleToFitTargetSize = false;

            // Starts from movie 0 with looping on and without scaling to the target size.
            video.PlayFirst(movieName[movieIndex], false);
        }
        
        // Every Animation in the children, including inactive ones is not guaranteed; all found
        // are set to play automatically and started.
        circulationAnimation = base.gameObject.GetComponentsInChildren<Animation>();
        if (circulationAnimation != null)
        {
            for (int i = 0; i < circulationAnimation.Length; i++)
            {
                circulationAnimation[i].playAutomatically = true; ;
                circulationAnimation[i].Play();
            }
        }
        CirculationSource = base.gameObject.GetComponent<AudioSource>();
        if (CirculationSource != null)
        {
            // Audio on this object itself loops until DisappearModel stops it.
            CirculationSource.loop = true;
            CirculationSource.Play();
        }
        
    }
	public void DisappearModel ()
    {
        // Looks the video up again among the children rather than relying on the stored reference.
        video = base.gameObject.GetComponentInChildren<VideoPlaybackBehaviour>();
        video.PauseVideo();
        // Relies on AppearModel having filled circulationAnimation first.
        for (int i = 0; i < circulationAnimation.Length; i++)
        {
            circulationAnimation[i].Stop();
        }
        if (CirculationSource != null)
        {
            CirculationSource.Stop();
        }

        Resources.UnloadUnusedAssets();
        GC.Collect();
    }
	public void InteractModel ()
    {

    }
    public void destroy()
    {
        UnityEngine.Object.Destroy(this);
    }
	private void Start ()
    {

    }
    /// <summary>
    /// Every press advances the movie. For example, after movie 3, movieIndex becomes 4 and wraps
    /// to 0.
    /// </summary>
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            movieIndex++;
            movieIndex = movieIndex > 3 ? 0 : movieIndex; 
            VideoPlaybackBehaviour vbb = base.gameObject.GetComponentInChildren<VideoPlaybackBehaviour>();

            print("viedo  " + vbb);
            if (vbb != null)
            {
                print(movieName[movieIndex]);
                vbb.ReloadPlay(movieName[movieIndex], false);
            }

            // fade exists only when Init found textures, so the same count guards its use here.
            if (TextureCount > 0)
            {
                fade.ToFade();
            }
            
        }
    }
}
