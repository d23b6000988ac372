/*
 * Handles a product whose name and order id come from AppearModel through ISignPersonality. Init
 * counts the children of "TextureCount" and sets up a FadeTex with that many textures. AppearModel
 * then loops every child animation, forcing Loop wrap mode, and starts the looping audio. Each
 * mouse press steps the fade, DisappearModel stops everything and frees the fade, and destroy
 * removes this component.
 */
using System;
using UnityEngine;


public class T14021H : MonoBehaviour, ISignPersonality
{

    private string TexturePath;
    private int TextureCount;
    private Animation[] circulationAnimation;
    private AudioSource CirculationSource;
    private string productName;
    private string orderListId;
    private FadeTex fade;

    public void Init()
    {
        // Requires a child named "TextureCount"; its child count becomes the texture total.
        TextureCount = base.transform.FindChild("TextureCount").childCount;
        fade = base.gameObject.AddComponent<FadeTex>();
        fade.Init(string.Empty,TextureCount,productName,orderListId,false);
        
    }

    public void Free()
    {
         
    }

    public void AppearModel(string productName, GameObject theProductObj, string orderListId)
    {
        this.productName = productName;
        // Both values must be set before Init passes them to FadeTex.
        this.orderListId = orderListId;
	    Init();
        circulationAnimation = base.gameObject.GetComponentsInChildren<Animation>();
        for (int i = 0; i < circulationAnimation.Length; i++)
        {
            circulationAnimation[i].playAutomatically = true;
            // Forces looping regardless of how each clip is set up.
            circulationAnimation[i].wrapMode = WrapMode.Loop;
            circulationAnimation[i].Play();
        }

        CirculationSource = base.gameObject.GetComponent<AudioSource>();
        if (CirculationSource != null)
        {
            CirculationSource.loop = true;
            CirculationSource.Play();
        }
    }

    public void DisappearModel()
    {
        for (int i = 0; i < circulationAnimation.Length; i++)
        {
            circulationAnimation[i].Stop();
        }
        if (CirculationSource != null)
        {
            CirculationSource.Stop();
        }
        // Relies on Init having created fade during AppearModel.
        fade.Free();
    }

    public void InteractModel()
    {

    }
    public void destroy()
    {
        UnityEngine.Object.Destroy(this);

    }
    private void Start()
    {
    }
    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            fade.ToFade();
        }
    }
}
