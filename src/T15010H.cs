/*
 * Plays a two-step material blend for product 15010H with a delayed texture fade. Init finds two
 * blend materials and two objects by global name, takes the product name from the object's name,
 * schedules the FadeTex setup after 3 s and starts the default animation. AppearModel tweens the
 * first material's _BlendValue from 0 to 1 over 4 s. When a tween completes it sets isComplete;
 * while the button is held, Update steps the fade and, once isComplete is set, replays the
 * animation and tweens the second material over 3.6 s. DisappearModel stops tweens and resets both
 * blends and both object colours.
 */
using System;
using System.Collections;
using UnityEngine;


public class T15010H:MonoBehaviour,ISignPersonality
{
    private string TexturePath;
    private int TextureCount;

    private string productName;
    private AudioSource[] CirculationSource;

    private GetModelCompent animctrl;
    private FadeTex fade;
    private string orderid;

    private Material firstMat;
    private Material nextMat;
    private GameObject NP0;
    private GameObject NP1;
    Animation anim;


    /// <summary>
    /// Set by the tween's completion callback. It makes a held button start the next blend once.
    /// </summary>
    private bool isComplete;

    public void Init()
    {
        // The materials are looked up by object name across the whole scene, so those objects must
        // exist and be active when Init runs.
        firstMat = GameObject.Find("AW_15010H_TM01_MD").GetComponent<Renderer>().material;
        nextMat = GameObject.Find("AW_15010H_TM02_MD").GetComponent<Renderer>().material;
        NP0= GameObject.Find("NP0_15010H");
        NP1 = GameObject.Find("NP1_15010H");

        // Keeps the text before the first "(" in the object's name, so "15010H(Clone)" gives
        // "15010H". This overwrites the name that AppearModel just stored.
        productName = gameObject.name.Split('(')[0];

        TexturePath = ARGlobleManager.PathURL + productName + "/texture/";
        TextureCount = base.transform.FindChild("TextureCount").childCount;
       
        if (TextureCount > 0)
        {
            // fade stays null for these 3 seconds, which is why Update and DisappearModel check it
            // first.
            StartCoroutine(wait(3.0f));
        }

        animctrl = base.gameObject.AddComponent<GetModelCompent>();
        // Adds a fresh GetModelCompent on each Init and starts its default animation order.
        animctrl.PlayAniDefaultOrderImmediate(false);
    }

    IEnumerator wait(float time)
    {
        yield return new WaitForSeconds(time);

        // Created only after the delay, with the order id and product name known by then.
        fade = base.gameObject.AddComponent<FadeTex>();
        fade.Init(string.Empty, TextureCount, productName, orderid, false);
    }
    public void Free()
    {

    }
    public void AppearModel(string productName, GameObject theProductObj,string orderid)
    {
        this.orderid = orderid;
        this.productName = productName;
        Init();


        // Starts the first blend; when it completes, isComplete lets a held press start the
        // second.
        ShadeMat("DoFirst", 4f);

   
    }

    void ShadeMat(string methodName,float time)
    {

        // Tweens a value from 0 to 1 over time seconds, sending each step to methodName on this
        // object and calling Complete at the end.
        iTween.ValueTo(base.gameObject, iTween.Hash("from", 0f, "to", 1f, "onupdate", methodName, "oncomplete", "Complete", "time", time));

    }
    void DoFirst(float x)
    {
        // Each tween step writes the current value into the first material's blend.
        firstMat.SetFloat("_BlendValue", x);
    }

    void DoNext(float x)
    {
        nextMat.SetFloat("_BlendValue", x);
    }

    void Complete()
    {
        // Lets the next held press start the second blend.
        isComplete=true;
    }

    public void DisappearModel()
    {
        // Must run before the component is destroyed below, since it is called on animctrl.
        animctrl.AfterModelUnTrackable();

        if (animctrl != null)
            UnityEngine.Object.Destroy(animctrl);

      

        if (fade != null)
        {
            fade.Free();
        }
        // Stops running tweens before the state below is reset.
        iTween.Stop();           ///一定 先关

        isComplete = false;
        // Both objects get the same colour with alpha 0.
        NP0.GetComponent<Renderer>().material.color = new Color32(225, 225, 255, 0);
        NP1.GetComponent<Renderer>().material.color = new Color32(225, 225, 255, 0);
        // Resetting both blends to 0 makes the next appearance start from the unblended look.
        firstMat.SetFloat("_BlendValue", 0f);
        nextMat.SetFloat("_BlendValue", 0f);
    }
    public void InteractModel()
    {

    }

    public void destroy()
    {

        UnityEngine.Object.Destroy(this);
    }

    void Start()
    {


    }

    private void Update()
    {
        // Checks the held button, not a press, so the fade steps on every frame while it is held.
        if (Input.GetMouseButton(0))
        {
            if (fade != null)
            {
                fade.ToFade();
            }

            // Clearing the flag right away means one held press starts the second blend once; it
            // is set again only when that tween completes.
            if (isComplete)
            {
                animctrl.PlayAniDefaultOrderImmediate(false);
                ShadeMat("DoNext", 3.6f);
                isComplete = false;
            }


        }




    }
}
