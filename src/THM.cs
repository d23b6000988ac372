/*
 * Cycles through a series of models, the children of the first child whose names contain AK_MFZP,
 * showing one at a time with a transition animation between them. Init collects the models in
 * child order plus a matching list of transition Animations under guodu, and hides all transitions
 * and every model but the first. A switch happens automatically every 8.4 seconds while the target
 * is found, or after a click. ChangeNext hides the current model and plays its transition, then
 * WaitForSomeTime shows the next model half a second later. currentIndex and changeTime are shared
 * by Update and both coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class THM : MonoBehaviour, ISignPersonality
{

    string TexturePath;
    int TextureCount;
    string orderListId;
    string productName;
    FadeTex fade;
	
	bool hasFaded;
	AudioSource rotationAudio;

    bool isFound;
    List<GetModelCompent> controls;
    List<Animation> guodus;//转圈
    int currentIndex;
    float changeTime;

    public void Init()
    {
        rotationAudio = transform.GetChild(0).FindChild("sound").GetComponent<AudioSource>();

        controls = new List<GetModelCompent>();
        guodus = new List<Animation>();

        for (int i = 0; i < transform.GetChild(0).childCount; i++)
        {
            if (transform.GetChild(0).GetChild(i).gameObject.name.Contains("AK_MFZP"))
            {
                controls.Add(PublicMethod.getAnimationControl(transform.GetChild(0).GetChild(i).gameObject));
            }
        }
        // guodus is indexed by model index in ChangeNext, so guodu needs at least as many children
        // as there are models.
        for (int i = 0; i < transform.GetChild(0).FindChild("guodu").childCount; i++)//转圈
        {
            guodus.Add(transform.GetChild(0).FindChild("guodu").GetChild(i).GetComponent<Animation>());
            guodus[i].gameObject.SetActive(false);
        }
        for (int i = 1; i < controls.Count; i++)
        {
            controls[i].gameObject.SetActive(false);
        }

        TextureCount = transform.FindChild("TextureCount").childCount;

        fade = PublicMethod.getFadeTexControl(gameObject);
        fade.Init(string.Empty, TextureCount, productName, orderListId, true);   
    }

    public void Free()
    {
    }

    public void AppearModel(string productName, GameObject theProductObj, string orderid)
    {    
        this.productName = productName;
        orderListId = orderid;
        Init();

        isFound = true;
        currentIndex = 0;
        changeTime = 0;
		
        rotationAudio.Play();
        controls[0].gameObject.SetActive(true);
        // cc_0 plays first, and hd_0 is queued to cross-fade in over 0.3 seconds once the other
        // clips complete.
        controls[0].g_AnimationGameObj.GetComponent<Animation>().Play("cc_0");
        controls[0].g_AnimationGameObj.GetComponent<Animation>().CrossFadeQueued("hd_0", 0.3f, QueueMode.CompleteOthers);
        controls[0].PlayBGMusic(false, 0.8f);
    }

    public void DisappearModel()
    {
        isFound = false;
        for (int i = 0; i < controls.Count; i++)
        {
            controls[i].AfterModelUnTrackable();
        }
        StopAllCoroutines();
        for (int i = 0; i < controls.Count; i++)
        {
            controls[i].StopBGMusic();
        }
        rotationAudio.Stop();
    }

    public void InteractModel()
    {
    }

    public void destroy()
    {
        Destroy(this);
    }

	void Start () {
	
	}

	void Update () {	
        if (isFound)
        {
            changeTime += Time.deltaTime;

            // The rotation sound starts 0.4 seconds before the automatic switch at 8.4 seconds,
            // matching the 0.4 second delay the click path gives the same sound.
            if (changeTime >= 8.0f && !rotationAudio.isPlaying)
            {
                rotationAudio.Play();
            }
            if (changeTime >= 8.4f)
            {
                StartCoroutine(ChangeNext(0));
                changeTime = 0;
            }
        }
        // While the rotation sound is playing, further clicks are ignored, so holding the button
        // does not start a new switch on each frame.
        if (Input.GetMouseButton(0) && !rotationAudio.isPlaying)
        {
            controls[currentIndex].g_AnimationGameObj.GetComponent<Animation>().CrossFade("hd_0", 0.3f);
            rotationAudio.Play();
            StartCoroutine(ChangeNext(0.4f));

            if (TextureCount > 0)
            {
                fade.ToFade();
            }
        }
    }

    IEnumerator ChangeNext(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        controls[currentIndex].StopBGMusic();
        controls[currentIndex].gameObject.SetActive(false);
        controls[currentIndex].AfterModelUnTrackable();    

        guodus[currentIndex].gameObject.SetActive(true);//转圈动画
        guodus[currentIndex].Play();

        StartCoroutine(WaitForSomeTime(currentIndex));         
    }

    IEnumerator WaitForSomeTime(int index)
    {
        yield return new WaitForSeconds(0.5f);

        guodus[index].gameObject.SetActive(false);      
        fade.ChangeMagicPicSpTexture();

        // Past the last model the cycle wraps: with three models, index 2 brings back model 0
        // along with its entry clips.
        if (index >= controls.Count - 1)
        {
            controls[0].g_AnimationGameObj.GetComponent<Animation>().Play("cc_0");
            controls[0].g_AnimationGameObj.GetComponent<Animation>().CrossFadeQueued("hd_0", 0.3f, QueueMode.CompleteOthers);

            controls[0].gameObject.SetActive(true);
            controls[0].PlayBGMusic(false, 0.8f);
            currentIndex = 0;
        }
        else
        {     
            controls[index + 1].gameObject.SetActive(true);
            controls[index + 1].PlayBGMusic(false, 0.8f);
            controls[index + 1].g_AnimationGameObj.GetComponent<Animation>().Play("cc_0");
            controls[index + 1].g_AnimationGameObj.GetComponent<Animation>().CrossFadeQueued("hd_0", 0.3f, QueueMode.CompleteOthers);
            index += 1;
            currentIndex = index;     
        }

        // Resetting changeTime makes the next automatic switch come a full 8.4 seconds after this
        // one.
        changeTime = 0;  
    }
}
