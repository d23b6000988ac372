/*
 * Static helpers: get-or-add lookups for the GetModelCompent and FadeTex components, two tap
 * checks that share one press timer, and an XOR pass over a byte array using a string key. The tap
 * checks must be called every frame, because they measure how long the button has been held by
 * adding frame times between the press and the release.
 */
using UnityEngine;

/// <summary>
/// 公共类
/// </summary>
public class PublicMethod : MonoBehaviour {
    /// <summary>
    /// Shared by OnTouchDown and RayCastControl. Both reset it on press and add Time.deltaTime
    /// while the button is held, so calling both in the same frame counts that frame twice.
    /// </summary>
    static float ClickDisTime = 0;
    /// <summary>
    /// 挂载动画脚本
    /// </summary>
    /// <param name="obj">Object.</param>
    public static GetModelCompent getAnimationControl(GameObject obj){

        // Reuses an existing component so repeated calls never stack a second one on the object.
        if (obj.GetComponent<GetModelCompent>()) {
            return obj.GetComponent<GetModelCompent>();
        } else {
            return obj.AddComponent<GetModelCompent> ();
        }

    }
    /// <summary>
    /// 挂载纹理
    /// </summary>
    /// <returns>The fade tex control.</returns>
    /// <param name="obj">Object.</param>
    public static FadeTex getFadeTexControl(GameObject obj){
        // Same get-or-add pattern as getAnimationControl.
        if (obj.GetComponent<FadeTex>()) {
            return obj.GetComponent<FadeTex>();
        }
        return obj.AddComponent<FadeTex>();
    }

    /// <summary>
    /// Returns true only on the release frame, when the hold lasted under 0.3 s and the release
    /// point lies strictly inside the lower-left 87% of the screen. For example, on a
    /// 1000-pixel-wide screen x must be between 0 and 870. Mouse coordinates start at the bottom
    /// left, so releases in the right and top bands are ignored.
    /// </summary>
    public static bool OnTouchDown()
    {
        if (Input.GetMouseButtonDown (0)) {
            ClickDisTime = 0;
        }
        if (Input.GetMouseButton (0)) {
            ClickDisTime += Time.deltaTime;
        }

        if (Input.GetMouseButtonUp (0) && ClickDisTime < 0.3f) {
            if (Input.mousePosition.x < Screen.width * 8.7f / 10) {
                if (Input.mousePosition.x > 0) {
                    if (Input.mousePosition.y < Screen.height * 8.7f / 10) {
                        if (Input.mousePosition.y > 0) {
                            return true;

                        }
                    }
                }
            }
            return false;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Uses the same 0.3 s tap timing as OnTouchDown, then casts a ray from the camera on the first
    /// child of the object named "ARCamera". Returns true only when the first object hit has the
    /// name hitName.
    /// </summary>
    public static bool RayCastControl(string hitName){
        if (Input.GetMouseButtonDown (0)) {
            ClickDisTime = 0;
        }
        if (Input.GetMouseButton (0)) {
            ClickDisTime += Time.deltaTime;
        }

        if (Input.GetMouseButtonUp (0) && ClickDisTime < 0.3f) {
            Ray ray = GameObject.Find("ARCamera").transform.GetChild(0).camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if(Physics.Raycast(ray, out hit))
            {
                if (hit.transform.name == hitName)
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        return false;
    }
    /// <summary>
    /// 解密NV21的YUV420SP图像数据
    /// </summary>
    /// <param name='decryptBytes'>
    /// NV21的YUV420SP图像数据
    /// </param>
    /// <param name='key'>
    /// 秘钥
    /// </param>
    public static byte[] DecryptNV (byte[] decryptBytes,string key)
    {
        // XORs every byte in place with a key character chosen by i & (key.Length - 1) and returns
        // the same array. The mask cycles through every key character only when the key length is
        // a power of two; for example, a length of 8 gives positions 0 to 7.
        int lenY = decryptBytes.Length;
        int lenKey = key.Length - 1;

        for (int i=0; i<lenY; i++)
        {   
            decryptBytes[i] ^= (byte)(key[(i&lenKey)]); 
        }
        
        return decryptBytes;
    }
}
