/*
 * Drives a four-part animated model whose taps walk the part at index 3 through a fixed loop of
 * clips while a FadeTex swaps textures. AppearModel stores the product name and order id before
 * calling Init, which needs both because it passes them to fade.Init. Init then collects the four
 * named prefabs under the first child with their animation controls and starts each control's
 * default order. Update reads which clip index 3 is playing to pick the next step, and
 * DisappearModel tears the controls down and frees the fade.
 */
using UnityEngine;

public class T15038E : MonoBehaviour, ISignPersonality {
	
	int TextureCount;
    string productName;
    string orderListId;

    FadeTex fade;
    /// <summary>
    /// Index 3 (tuzi_Prefab) is the part whose playing clip Update reads; index 2 is the part reset
    /// on its dj_0 step.
    /// </summary>
    GameObject[] allObj = new GameObject[4];
    GetModelCompent[] allCtrl = new GetModelCompent[4];

    public void Init()
    {
        TextureCount = transform.FindChild("TextureCount").childCount;

        fade = PublicMethod.getFadeTexControl(gameObject);
        fade.Init(string.Empty, TextureCount, productName, orderListId, false);

        allObj[0] = transform.GetChild(0).FindChild("15038E_Prefab").gameObject;
        allCtrl[0] = PublicMethod.getAnimationControl(allObj[0]);     

        allObj[1] = transform.GetChild(0).FindChild("flower_Prefab").gameObject;
        allCtrl[1] = PublicMethod.getAnimationControl(allObj[1]);

        allObj[2] = transform.GetChild(0).FindChild("luobo_Prefab").gameObject;
        allCtrl[2] = PublicMethod.getAnimationControl(allObj[2]);

        allObj[3] = transform.GetChild(0).FindChild("tuzi_Prefab").gameObject;
        allCtrl[3] = PublicMethod.getAnimationControl(allObj[3]);

        for (int i = 0; i < allCtrl.Length; i++)
        {
            allCtrl[i].PlayAniDefaultOrderImmediate(false);
        }
    }

    public void Free()
    {
    }

    public void AppearModel(string productName, GameObject theProductObj, string orderListId)
    {
        this.productName = productName;
        this.orderListId = orderListId;
        Init();
    }

    public void DisappearModel()
    {
        for (int i = 0; i < allCtrl.Length; i++)
        {
            allCtrl[i].AfterModelUnTrackable();
            DestroyImmediate(allCtrl[i].GetComponent<GetModelCompent>());
        }

        if (TextureCount > 0)
            fade.Free();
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

    void Update()
    {
        if (PublicMethod.OnTouchDown())
        {
            if (TextureCount > 0)
            {
                fade.ToFade();
            }

            // The loop goes dj_0 to dj_1, then to dj_2_1 on a collider hit or back to dj_0 on a
            // miss, and dj_2_1 returns to dj_0; each step calls PlayAnimationImmediate on an hd_
            // clip and PlayAnimation on the next dj_ clip.
            if (allObj[3].animation.IsPlaying("dj_0"))
            {
                allCtrl[2].PlayAniDefaultOrderImmediate(false);

                allCtrl[3].PlayAnimationImmediate("hd_0", false);
                allCtrl[3].PlayAnimation("dj_1");
            }
            else if (allObj[3].animation.IsPlaying("dj_1"))
            {
                for (int i = 0; i < allCtrl[3].l_sColliderObjName.Count; i++)
                {
                    if (PublicMethod.RayCastControl(allCtrl[3].l_sColliderObjName[i]))
                    {
                        allCtrl[3].PlayAnimationImmediate("hd_1_1",false);
                        allCtrl[3].PlayAnimation("dj_2_1");
                        break;
                    }
                    // The miss branch runs only on the last index, after no name has hit: with
                    // three collider names all missing, it fires at i = 2, and an empty list does
                    // nothing.
                    if (i < allCtrl[3].l_sColliderObjName.Count - 1)
                        continue;
                    allCtrl[3].PlayAnimationImmediate("hd_1_0", false);
                    allCtrl[3].PlayAnimation("dj_0");
                }  
            }
            else if (allObj[3].animation.IsPlaying("dj_2_1"))
            {
                allCtrl[3].PlayAnimationImmediate("hd_2_1", false);
                allCtrl[3].PlayAnimation("dj_0");
            }   
        }
    }
}
