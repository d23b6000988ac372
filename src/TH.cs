/*
 * Plays every child Animation and loops every AudioSource on the object when the model appears,
 * and stops them when it disappears. Init builds a texture path and adds a new FadeTex component
 * on each call. The fade is set up only when a TextureCount child exists, so otherwise
 * TextureCount stays 0 and both Update and DisappearModel skip the fade.
 */
using UnityEngine;

public class TH : MonoBehaviour,ISignPersonality
{

    string TexturePath;
    int temp;
    int TextureCount;
    string productName;

    AudioSource[] CirculationSource;
    FadeTex fade;

    Animation[] anims;

    string orderid;

    public void Init()
    {
        TexturePath = ARGlobleManager.PathURL + productName + "/texture/";
        fade = gameObject.AddComponent<FadeTex>();
       
        if(transform.FindChild("TextureCount"))
        {
            TextureCount = transform.FindChild("TextureCount").childCount;
            fade.Init(string.Empty, TextureCount, productName, orderid, false);
        } 
    }
    public void Free()
    {
    }
    /// <summary>
    /// orderid and productName are stored before Init because Init hands them to fade.Init.
    /// </summary>
    public void AppearModel(string productName, GameObject theProductObj,string orderid)
    {
        this.orderid = orderid;
        this.productName = productName;
        Init();
       
        anims = gameObject.GetComponentsInChildren<Animation>();
        foreach (Animation a in anims)
        {
            a.Play();
        }
        CirculationSource = gameObject.GetComponents<AudioSource>();
        for (int j = 0; j < CirculationSource.Length; j++)
        {
            CirculationSource[j].loop = true;
            CirculationSource[j].Play();
        }
    }
    public void DisappearModel()
    {       
        if (CirculationSource != null)
        {
            for (int j = 0; j < CirculationSource.Length; j++)
            {
                CirculationSource[j].Stop();
            }
        }
        
        if (TextureCount > 0)
        {
            fade.Free();
        }

        if (anims != null && anims.Length > 0)
        {
            foreach (Animation ai in anims)
            {
                ai.Stop();
            }
        }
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
        // GetMouseButton is true on every frame the button is held, so ToFade is called once per
        // frame for the whole press.
        if (Input.GetMouseButton(0))
        {
            if (TextureCount > 0)
            {
                fade.ToFade();
            }
        }
    }
}
