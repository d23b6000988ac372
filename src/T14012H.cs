/*
 * Handles the fixed product "14012H" with three fade textures, in the same way as the 14007H
 * handler. AppearModel stores the order id, calls Init, and starts every child animation and the
 * looping audio. Init destroys any FadeTex already on the object before adding a new one, so
 * repeated appearances do not stack components. Each mouse press steps the fade, and
 * DisappearModel stops animations and audio and frees the fade.
 */
using System;
using System.Collections;
using UnityEngine;

public class T14012H : MonoBehaviour, ISignPersonality
{
    /// <summary>
    /// Fixed count of textures handed to FadeTex.
    /// </summary>
    private int TextureCount = 3;
    private AudioSource CirculationSource;
    private Animation[] circulationAnimation;
    private string productName = "14012H";
    private FadeTex fade;
    private string orderlistid;

    public void Init ()
    {
        Debug.Log ("T14006H  Init TextureCount=" + TextureCount + " productName=" + productName);

        // Object.Destroy takes effect at the end of the frame, so the old FadeTex lingers briefly
        // beside the new one. fade always points at the new one.
        if (base.gameObject.GetComponent<FadeTex>())
        {
            UnityEngine.Object.Destroy(base.gameObject.GetComponent<FadeTex>());
        }
      
        fade = base.gameObject.AddComponent<FadeTex>();
        // Uses the order id stored by AppearModel.
        fade.Init(string.Empty, TextureCount, productName, orderlistid, false);
    }

	public void Free ()
	{

	}
	/// <summary>
	/// The productName argument is only logged; the field keeps "14012H".
	/// </summary>
	public void AppearModel (string productName,GameObject theProductObj,string orderlistid)
    {
        Debug.Log("AppearModel productName " + productName);
        this.orderlistid = orderlistid;
        Init();
        Debug.Log("AppearModel productName " + productName);
        circulationAnimation = base.gameObject.GetComponentsInChildren<Animation>();
        for (int i = 0; i < circulationAnimation.Length; i++)
        {
            circulationAnimation[i].playAutomatically = true; ;
            circulationAnimation[i].Play();
        }

        CirculationSource = base.gameObject.GetComponent<AudioSource>();
        if (CirculationSource != null)
        {
            CirculationSource.loop = true;
            CirculationSource.Play();
        }

	}
	public void DisappearModel ()
    {
        Debug.Log ("aaaa");
        // Relies on AppearModel having filled circulationAnimation first.
        for (int i = 0; i < circulationAnimation.Length; i++)
        {
            circulationAnimation[i].Stop();
        }
        if (CirculationSource != null)
        {
            CirculationSource.Stop();
        }
        Debug.Log("eqeqeqeqeq+++++++++");
        // Frees the fade, but Update keeps calling ToFade on the same component.
        fade.Free();
    }
	public void InteractModel ()
    {
		
	}
    public void destroy()
    {
        

    }
	private void Start ()
    {
	}
    /// <summary>
    /// Each press steps the fade once.
    /// </summary>
    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            fade.ToFade();
        }
    }

    /// <summary>
    /// Waits the given time, then steps the fade once.
    /// </summary>
    IEnumerator wait(float time)
    {
        yield return new WaitForSeconds(time);

        fade.ToFade();
    }
}
