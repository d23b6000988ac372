/*
 * Gathers an animation control for each direct child of the first grandchild that carries an
 * Animation, starts all of them, and on a tap restarts a control whose default order has finished.
 * AppearModel must size allCtrl before Init fills it, and Init then trims the array to the
 * controls it actually found.
 */
using UnityEngine;

public class THB : MonoBehaviour,ISignPersonality
{

    string TexturePath;
    int TextureCount;
    GameObject[] allObj = new GameObject[4];
    GetModelCompent[] allCtrl;
    FadeTex fade;
    int index;
    string orderListId;
    string productName;

    public void Init()
    {
        TextureCount = transform.FindChild("TextureCount").childCount;

        fade = PublicMethod.getFadeTexControl(gameObject);
        fade.Init(string.Empty, TextureCount, productName, orderListId,false);

        index = 0;
        
        // Only direct children of GetChild(0).GetChild(0) are checked, while the array was sized
        // from every Animation below the object: four Animations with three qualifying children
        // leaves index at 3, and the array is resized to three.
        for (int i = 0; i < transform.GetChild(0).GetChild(0).childCount; i++)
        {
            Transform ctrl = transform.GetChild(0).GetChild(0);
            if (ctrl.GetChild(i).GetComponent<Animation>())
            {
                allCtrl[index] = PublicMethod.getAnimationControl(ctrl.GetChild(i).gameObject);
                allCtrl[index].PlayAniDefaultOrderImmediate(false);
                index++;
            }
        }
        System.Array.Resize(ref allCtrl, index);
    }
    public void Free()
    {
    }
    public void AppearModel(string productName, GameObject theProductObj, string orderListId)
    {
        this.productName = productName;
        this.orderListId = orderListId;
        allCtrl = new GetModelCompent[gameObject.GetComponentsInChildren<Animation>().Length];
        Init();
      
    }

    public void DisappearModel()
    {
        for (int i = 0; i < allCtrl.Length; i++)
        {
            if (allCtrl[i] != null)
            {
                allCtrl[i].AfterModelUnTrackable();
                Destroy(allCtrl[i]);
            }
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

    void Update()
    {
        if (PublicMethod.OnTouchDown())
        {
            if (TextureCount > 0)
            {
                fade.ToFade();
            }

            // A none marker child makes every finished control restart on any tap; otherwise a
            // control restarts only when the ray hits its first collider name.
            if (transform.FindChild("none"))
            {
                for (int j = 0; j < allCtrl.Length; j++)
                {
                    if (allCtrl[j].JudgeAniListOrderIsLastOne())
                    {
                        allCtrl[j].PlayAniDefaultOrderImmediate(false);
                    }
                }
            }
            else
            {
                for (int j = 0; j < allCtrl.Length; j++)
                {
                    if (allCtrl[j].l_sColliderObjName.Count > 0)
                    {
                        // Controls with no collider names are skipped, and the break lets at most
                        // one control restart per tap, the first in array order.
                        if (PublicMethod.RayCastControl(allCtrl[j].l_sColliderObjName[0]) && allCtrl[j].JudgeAniListOrderIsLastOne())
                        {
                            allCtrl[j].PlayAniDefaultOrderImmediate(false);

                            break;
                        }                        
                    }
                }
            }
        }
    }
}
