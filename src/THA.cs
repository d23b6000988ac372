/*
 * Runs one animation control over the whole object and restarts its default order whenever a tap
 * arrives after the order has reached its last step. Marker children change the behaviour: quick
 * gives a faster fade, single passes true when restarting, and fade moves texture fading from
 * every tap to the restarts.
 */
using UnityEngine;
using System.Collections;

public class THA : MonoBehaviour, ISignPersonality
{

    string TexturePath;
    int TextureCount;
    GetModelCompent allCtrl;
    string orderListId;
    string productName;
    FadeTex fade;
	
	bool hasFaded;
    
    public void Init()
    {
        TextureCount = transform.FindChild("TextureCount").childCount;

        fade = PublicMethod.getFadeTexControl(gameObject);
        fade.Init(string.Empty, TextureCount, productName, orderListId,false);

        allCtrl = PublicMethod.getAnimationControl(gameObject);
        allCtrl.PlayAniDefaultOrderImmediate(false);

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
         allCtrl.AfterModelUnTrackable();

        if (allCtrl != null)
        {
           Destroy(allCtrl);  
        }

        fade.Free();
        // Cancels a pending waitfor so no fade fires after the model is gone.
        StopAllCoroutines();

    }

    public void InteractModel()
    {
    }

    public void destroy()
    {
        Destroy(this);
    }

	void Update () {	
        if (PublicMethod.OnTouchDown())
        {
            if (TextureCount > 0 && !transform.FindChild("fade"))
            {
                if(transform.Find("quick"))
                {
				    fade.ToFade(0.05f);
                }
                else
                {
                    fade.ToFade();    
                }
            }

            if (allCtrl.JudgeAniListOrderIsLastOne())
            {
                if (transform.FindChild("single"))
                {
                    allCtrl.PlayAniDefaultOrderImmediate(true);
                }
                else
                {
                    allCtrl.PlayAniDefaultOrderImmediate(false);
                }
				
				// With the fade marker, restarts alternate: the first fades at once and sets
				// hasFaded, and the second starts waitfor, which fades three seconds later and
				// clears the flag, so the third fades at once again.
				if(transform.FindChild("fade"))
				{
					if(!hasFaded)
					{
						fade.ToFade();
						hasFaded = true;
					}
					else
					{
						StartCoroutine(waitfor());
					}		
				}		
            }
        }
    }
	
	IEnumerator waitfor()
	{
		yield return new WaitForSeconds(3f);
		fade.ToFade();
		hasFaded = false;
	}
}
