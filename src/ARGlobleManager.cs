/*
 * Places a product model on each tracked AR image target and removes it when tracking is lost. The
 * target and sign name come in through OnTrackingFound and OnTrackingLost. A model is either a
 * pre-placed scene object under "Locality/<product number>" that gets reparented, or an encrypted
 * bundle file that is decrypted, loaded and cloned. State is shared through static fields: m_dic
 * (filled by CreatARSign), CurSignName, PreSignName and Index. SelectPattern sets the caching and
 * deletion flags in Start, and Start also finds choiceS, so Start must run before any tracking
 * event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vuforia;
using System;
using System.IO;


public class ARGlobleManager : MonoBehaviour
{
    /// <summary>
    /// Each value makes SelectPattern set one fixed combination of PreCompare, IsDeleteModelSingle,
    /// UnDownLoad, IsDeleteModelmulti and IsDeleteCacheMulti.
    /// </summary>
    public enum ARControlPattern
    {
        case1, case2, case3, case4, case5, case6, case7, case8
    }

    /// <summary>
    /// When true, Start hides the cloud-recognition and constant-target objects, and
    /// OnTrackingFound resets Index to 0 for a target with no children.
    /// </summary>
    public static bool IsARLocality = true;
    /**
     * 单个和多个商品之间是否可以相互切换
     */
    public static bool AllExchange = false;
    public static string MainManager = "MainManager";
    /// <summary>
    /// Builds a bundle path from a product number: product "14021" gives PathURL + "14021/14021" +
    /// this extension.
    /// </summary>
    public static string ExtensionsName = ".nv";
    public string[,] StoreSignName2 = { { "14021", "14026" }, { "car", "14021" } };
    public string[,] StoreSignName3 = { { "14021", "14026", "car" }, { "car", "bird", "14021" } };
    /// <summary>
    /// Keyed by sign name and filled only by CreatARSign; the handlers index it directly, so a sign
    /// tracked before it is registered raises KeyNotFoundException.
    /// </summary>
    public static Dictionary<string, ARAboutSign> m_dic = new Dictionary<string, ARAboutSign>();
    private string ConstantTarget = "ConstantTarget";
    /// <summary>
    /// Parent object for pre-placed product models; lookups use "Locality/&lt;number&gt;", and lost
    /// models are moved back under it.
    /// </summary>
    private string Locality = "Locality";
    /// <summary>
    /// Candidates that findobj compares by name against the current product number.
    /// </summary>
    private List<GameObject> LocalityGameObject = new List<GameObject>();
    /// <summary>
    /// Update frees the current bundle after a loss only while this is true; choosing a multi-item
    /// sign clears it unless IsDeleteCacheMulti is set.
    /// </summary>
    public static bool UnDownLoad = true;
    /**
     * 删除多套商品中的单个商品的缓存
     */
    public static bool IsDeleteCacheMulti = false;
    public static bool Loading = false;
    public static bool IsFound = false;
    /// <summary>
    /// When true, a bundle already loaded for the same sign is reused instead of being read from
    /// file again; when false, every found event without a scene object reloads the file.
    /// </summary>
    private bool PreCompare = true;
    /**
     * 是否删除已经加载过得模型;
     */
    public static bool IsDeleteModelmulti = true;

    /// <summary>
    /// Static initializer copies the data root once, when the class is first used.
    /// </summary>
    public static string PathURL = GlobleMessage.commoditysDataPath;
    /**
     * 当前显示的是第几套商品;
     */
    public static int Index = 0;
    public AudioSource ClickSound;
    public static string TexturePath;
    public static string dataSetPath;
    public static string dataSetName;

    public ARControlPattern ArControlType;

    public static GameObject[] ProductObj;
    public static string PreSignName;
    public static string CurSignName;
    private WWW bundle;
    private GameObject mainPrefab;
    /// <summary>
    /// True when the shown model is a reparented scene object rather than a clone; the lost handler
    /// then moves objects back instead of deleting models.
    /// </summary>
    private bool IsChange;
    /// 单独加载过的出现消失逻辑。
    private bool IsLost;
    /**
     * 单个商品的情况下是否可以先加载后判断accesskey
     */
    public static bool PreIsLoad;
    public static float Progress;
    public static GameObject m_ImageTargetObj;
    private bool IsDeleteModelSingle = false;
    private bool IsTogether = false;
    /// <summary>
    /// Set when the sign has more than one bundle; while it is true, Update does not free the
    /// bundle.
    /// </summary>
    private bool isAppearArrow;
    private bool IsDeleteCacheSingle = false;
    public static FadeTex fade;
    private CameraDevice.FocusMode mFocusMode;
    public string orderListIds;
    /// <summary>
    /// Used by both tracking handlers, so it must be found in Start before any event arrives.
    /// </summary>
    private Btn_ChoiceScene choiceS;

    void TouchDown()
    {
    }
    // Use this for initialization
    void Start()
    {
        // GameObject.Find returns null for missing or inactive objects, so both objects must be
        // active in the scene or SetActive throws.
        if (IsARLocality)
        {
            GameObject.Find("CloudRecognition").SetActive(false);
            GameObject.Find(ConstantTarget).SetActive(false);
        }
        if (!IsARLocality)
        {
        }
        // Flags must be fixed before any tracking event, because the handlers read them.
        SelectPattern();
        choiceS = GameObject.Find("button_choiceScene").GetComponent<Btn_ChoiceScene>();
    }

    /// <summary>
    /// The branches are exclusive and only case1 touches IsTogether; because most flags are static,
    /// the chosen pattern applies to every instance.
    /// </summary>
    private void SelectPattern()
    {
        if (ArControlType == ARControlPattern.case1)
        {
            PreCompare = true;
            IsDeleteModelSingle = false;
            UnDownLoad = true;
            IsDeleteModelmulti = true;
            IsDeleteCacheMulti = false;
            IsTogether = false;
        }
        if (ArControlType == ARControlPattern.case2)
        {
            PreCompare = true;
            IsDeleteModelSingle = false;
            UnDownLoad = true;
            IsDeleteModelmulti = false;
            IsDeleteCacheMulti = true;
        }
        if (ArControlType == ARControlPattern.case3)
        {
            PreCompare = true;
            IsDeleteModelSingle = true;
            UnDownLoad = false;
            IsDeleteModelmulti = true;
            IsDeleteCacheMulti = false;
        }
        if (ArControlType == ARControlPattern.case4)
        {
            PreCompare = true;
            IsDeleteModelSingle = true;
            UnDownLoad = false;
            IsDeleteModelmulti = false;
            IsDeleteCacheMulti = true;
        }
        if (ArControlType == ARControlPattern.case5)
        {
            PreCompare = false;
            IsDeleteModelSingle = true;
            UnDownLoad = true;
            IsDeleteModelmulti = true;
            IsDeleteCacheMulti = false;
        }
        if (ArControlType == ARControlPattern.case6)
        {
            PreCompare = false;
            IsDeleteModelSingle = true;
            UnDownLoad = true;
            IsDeleteModelmulti = false;
            IsDeleteCacheMulti = true;
        }
        if (ArControlType == ARControlPattern.case7)
        {
            PreCompare = false;
            IsDeleteModelSingle = true;
            UnDownLoad = true;
            IsDeleteModelmulti = true;
            IsDeleteCacheMulti = true;
        }
        if (ArControlType == ARControlPattern.case8)
        {
            PreCompare = true;
            IsDeleteModelSingle = false;
            UnDownLoad = false;
            IsDeleteModelmulti = true;
            IsDeleteCacheMulti = true;
        }
    }

    public void FoundImageTarget(GameObject imageTarget, string targetName, Vector2 size)
    {
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException on a repeated SignName, so each sign can be
    /// registered only once.
    /// </summary>
    public static void CreatARSign(string SignName, string[] CodeModes, string[] ProductNumbers, string[] OrderListIDs, string[] ProductNames)
    {
        m_dic.Add(SignName, new ARAboutSign(SignName, CodeModes, ProductNumbers, OrderListIDs, ProductNames));
    }

    /// <summary>
    /// A target that already holds a model only re-shows the model at Index; an empty target builds
    /// one through SingleObjOperateFound. In the non-local branch, a changed sign is rebuilt even
    /// when children exist.
    /// </summary>
    public void OnTrackingFound(string SignName, GameObject ImageTargetObj)
    {
        CurSignName = SignName;
        IsFound = true;
        m_ImageTargetObj = ImageTargetObj;
        IsLost = false;
        if (!IsARLocality)
        {
            if (ImageTargetObj.transform.childCount != 0)
            {
                if (PreSignName != CurSignName)
                {
                    SingleObjOperateFound(SignName, ImageTargetObj);
                }
                // setIsp followed by PerformAppearModel is the same pair used after every
                // placement of the model at Index.
                m_dic[CurSignName].setIsp(Index);
                m_dic[CurSignName].PerformAppearModel(Index);

                if (m_dic[CurSignName].BundleCount > 1)
                {
                    isAppearArrow = true;
                }
            }
            else
            {
                SingleObjOperateFound(SignName, ImageTargetObj);
            }
        }
        else
        {
            if (ImageTargetObj.transform.childCount != 0)
            {
                m_dic[CurSignName].setIsp(Index);
                m_dic[CurSignName].PerformAppearModel(Index);
                if (m_dic[CurSignName].BundleCount > 1)
                {
                    isAppearArrow = true;
                }
            }
            else
            {
                // An empty local target always starts from the first product.
                Index = 0;
                SingleObjOperateFound(SignName, ImageTargetObj);
            }
        }
        choiceS.FoundMark(SignName);
    }

    /// <summary>
    /// Linear scan; each name match fills and activates ProductObjs[Index], so with duplicate names
    /// the last match wins.
    /// </summary>
    private void findobj()
    {
        for (int i = 0; i < LocalityGameObject.Count; i++)
        {
            if (m_dic[CurSignName].ProductNumber[Index] == LocalityGameObject[i].name)
            {
                m_dic[CurSignName].ProductObjs[Index] = LocalityGameObject[i];
                m_dic[CurSignName].ProductObjs[Index].SetActive(true);
            }
        }
    }
    /**
     * 在单一情况下的物体行为，产生的实际模型可以切换
     */
    private void SingleObjOperateFound(string SignName, GameObject ImageTargetObj)
    {
        CurSignName = SignName;
        if (AllExchange)
        {
            // Reparents each already-found product object to the target at local zero, then shows
            // the one at Index.
            for (int i = 0; i < m_dic[CurSignName].BundleCount; i++)
            {
                findobj();
                if (m_dic[CurSignName].ProductObjs[i])
                {
                    m_dic[CurSignName].ProductObjs[i].transform.parent = ImageTargetObj.transform;
                    m_dic[CurSignName].ProductObjs[i].transform.localPosition = Vector3.zero;
                    m_dic[CurSignName].setIsp(Index);
                    m_dic[CurSignName].PerformAppearModel(Index);
                    IsChange = true;
                }
            }
        }
        else
        {
            Debug.Log("start Index=" + Index);
            // For product "car" this looks up "Locality/car"; a null result means no pre-placed
            // model, and the bundle path is taken instead.
            m_dic[CurSignName].ProductObjs[Index] = GameObject.Find(Locality + "/" + m_dic[CurSignName].ProductNumber[Index]);
            Debug.Log("jugdeName:" + m_dic[CurSignName].ProductNumber[Index] + "-----" + m_dic[CurSignName].ProductObjs[Index]);
            if (m_dic[CurSignName].ProductObjs[Index])
            {
                if (m_dic[CurSignName].BundleCount > 1)
                {
                    isAppearArrow = true;
                }
                IsChange = true;
                if (PreSignName != CurSignName)
                {
                    // The previous sign's models and bundles are deleted only when a previous sign
                    // exists and PreIsLoad is set.
                    if (PreSignName != null && PreIsLoad)
                    {
                        m_dic[PreSignName].deleteAllModel();
                        m_dic[PreSignName].deleteAllBundle();
                    }
                    if (m_dic[CurSignName].BundleCount > 1)
                    {
                        isAppearArrow = true;
                        // For a multi-item sign, UnDownLoad is cleared unless multi caches are
                        // deleted, so Update keeps the bundle after a loss.
                        if (!IsDeleteCacheMulti)
                        {
                            UnDownLoad = false;
                        }
                    }
                    PreSignName = CurSignName;
                }
                m_dic[CurSignName].ProductObjs[Index].transform.parent = ImageTargetObj.transform;
                m_dic[CurSignName].ProductObjs[Index].transform.localPosition = Vector3.zero;
                m_dic[CurSignName].setIsp(Index);
                m_dic[CurSignName].PerformAppearModel(Index);
                PreIsLoad = false;
            }
            else
            {
                /**
                 * 如果本地没有则加载出来
                 */
                IsChange = false;
                // With PreCompare, the file is read only on a sign change or when the bundle at
                // Index is missing; without it, every call reloads.
                if (PreCompare)
                {
                    if (PreSignName != CurSignName)
                    {
                        if (PreSignName != null && PreIsLoad)
                        {
                            m_dic[PreSignName].deleteAllModel();
                            m_dic[PreSignName].deleteAllBundle();
                        }
                        if (m_dic[CurSignName].BundleCount > 1)
                        {
                            isAppearArrow = true;
                            if (!IsDeleteCacheMulti)
                            {
                                UnDownLoad = false;
                            }

                        }
                        LoadAssetBundle(PathURL + m_dic[CurSignName].ProductNumber[Index] + "/" + m_dic[CurSignName].ProductNumber[Index] + ExtensionsName, ImageTargetObj);
                        PreSignName = CurSignName;
                    }
                    else
                    {
                        if (m_dic[CurSignName].BundleCount > 1)
                        {
                            isAppearArrow = true;
                        }

                        if (IsDeleteModelSingle)
                        {
                            // Same sign with the bundle still in memory: the model is cloned from
                            // it and the method returns without reading the file.
                            if (m_dic[CurSignName].bundlesUnit[Index].assetBundle != null)
                            {
                                m_dic[CurSignName].CloneObj(ImageTargetObj, Index);
                                return;
                            }
                            if (m_dic[CurSignName].bundlesUnit[Index].assetBundle == null)
                            {
                                LoadAssetBundle(PathURL + m_dic[CurSignName].ProductNumber[Index] + "/" + m_dic[CurSignName].ProductNumber[Index] + ExtensionsName, ImageTargetObj);
                            }
                        }
                        else if (m_dic[CurSignName].bundlesUnit[Index].assetBundle == null)
                        {
                            LoadAssetBundle(PathURL + m_dic[CurSignName].ProductNumber[Index] + "/" + m_dic[CurSignName].ProductNumber[Index] + ExtensionsName, ImageTargetObj);
                        }
                    }
                }
                else
                {
                    PreSignName = CurSignName;
                    LoadAssetBundle(PathURL + m_dic[CurSignName].ProductNumber[Index] + "/" + m_dic[CurSignName].ProductNumber[Index] + ExtensionsName, ImageTargetObj);
                }
            }
        }
    }

    /// <summary>
    /// Switches the shown product from Index to newIndex, and does nothing if they are equal. For
    /// example, going from 0 to 1 with IsDeleteCacheMulti false hides and deletes model 0 but keeps
    /// bundle 0. If bundle 1 is already loaded, its clone is made after 0.01 s; if neither bundle 1
    /// nor an object for it exists, the file is read.
    /// </summary>
    public void multiObjOperate(int newIndex)
    {
        if (newIndex == Index)
        {
            return;
        }
        if (!IsDeleteCacheMulti)
        {
            UnDownLoad = false;
        }
        if (IsDeleteModelmulti && CurSignName != null)
        {
            if (m_dic[CurSignName].ProductObjs[Index])
            {
                m_dic[CurSignName].PerformDisappearModel(Index);
            }
            if (m_dic.ContainsKey(CurSignName))
            {
                m_dic[CurSignName].deleteIsp(Index);
            }
        }
        m_dic[CurSignName].deleteModel(Index);
        if (IsDeleteCacheMulti)
        {
            m_dic[CurSignName].deleteBundle(Index);
        }
        // Index must change only after the old entry is cleaned up, because the cleanup calls use
        // the old value.
        Index = newIndex;
        if (m_dic[CurSignName].bundlesUnit[Index].assetBundle == null && m_dic[CurSignName].ProductObjs[Index] == null)
        {
            LoadAssetBundle(PathURL + m_dic[CurSignName].ProductNumber[Index] + "/" + m_dic[CurSignName].ProductNumber[Index] + ExtensionsName, m_ImageTargetObj);
        }
        else
        {
            if (m_dic[CurSignName].ProductObjs[Index] == null)
            {
                // The clone is deferred through a coroutine, so OnTrackingLost's StopAllCoroutines
                // can cancel it.
                StartCoroutine(WaitCloneObj(0.01f, Index));   
            }
        }
    }

    /// <summary>
    /// CurSignName and m_ImageTargetObj are read when the wait ends, not when the call was made.
    /// </summary>
    private IEnumerator WaitCloneObj(float time, int index)
    {
        yield return new WaitForSeconds(time);
        m_dic[CurSignName].CloneObj(m_ImageTargetObj, index);
    }

    /// <summary>
    /// Moves the target's first child back under Locality, then attaches the scene object for the
    /// new Index; GetChild(0) throws if the target has no children.
    /// </summary>
    private void multiObjChanger(int _preindex)
    {
        m_ImageTargetObj.transform.GetChild(0).parent = GameObject.Find(Locality).transform;
        m_dic[CurSignName].ProductObjs[_preindex].transform.localPosition = Vector3.zero;
        m_dic[CurSignName].ProductObjs[Index] = GameObject.Find(Locality + "/" + m_dic[CurSignName].ProductNumber[Index]);
        if (m_dic[CurSignName].ProductObjs[Index])
        {
            m_dic[CurSignName].ProductObjs[Index].transform.parent = m_ImageTargetObj.transform;
            m_dic[CurSignName].ProductObjs[Index].transform.localPosition = Vector3.zero;
            IsChange = true;
        }
    }

    /// <summary>
    /// Hides the current model and removes its isp entry, or all entries when arrows are shown.
    /// Then it either returns reparented objects to Locality, or deletes the cloned models
    /// depending on PreCompare and the load state. It always ends with EndLoad, so Loading is false
    /// afterwards.
    /// </summary>
    private void SingleObjOperateLost(string SignName, GameObject ImageTargetObj)
    {
        if (CurSignName != null && m_dic.ContainsKey(CurSignName))
        {
            if (m_dic[CurSignName].ProductObjs[Index])
            {
                m_dic[CurSignName].PerformDisappearModel(Index);
                if (isAppearArrow)
                {
                    m_dic[CurSignName].deleteIsp();
                }
                else
                {
                    m_dic[CurSignName].deleteIsp(Index);
                }
            }
        }
        if (!IsDeleteModelmulti)
        {
        }
        if (IsChange)
        {
            if (ImageTargetObj.transform.childCount != 0)
            {
                for (int i = 0; i < m_dic[SignName].BundleCount; i++)
                {
                    if (m_dic[SignName].ProductObjs[i])
                    {
                        // Reparented objects are parked under Locality at zero, so the next found
                        // event can locate them again by path.
                        m_dic[SignName].ProductObjs[i].transform.parent = GameObject.Find(Locality).transform;
                        m_dic[SignName].ProductObjs[i].transform.localPosition = Vector3.zero;
                    }
                }
            }
        }else if (PreCompare)
        {
            if (SignName != null)
                if (m_dic[SignName].bundlesUnit[Index].assetBundle != null && Mathf.Approximately(m_dic[SignName].bundlesUnit[Index].www.progress,1) && IsDeleteModelSingle) 
            {
                m_dic[SignName].deleteAllModel();
            }  
        }
        else if (PreSignName != null)
        {
            m_dic[SignName].deleteAllModel();
        }
        EndLoad();
    }

    /// <summary>
    /// StopAllCoroutines halts every coroutine on this component, including a pending WaitCloneObj
    /// or focus change. Any exception from the lost handling is logged rather than thrown.
    /// </summary>
    public void OnTrackingLost(string SignName, GameObject ImageTargetObj)
    {
       choiceS.LostMark();
        IsFound = false;
        IsLost = true;
        isAppearArrow = false;
        if (Loading)
        {
            StopAllCoroutines();
        }
        try
        {
            if (!IsARLocality)
            {
                SingleObjOperateLost(SignName, ImageTargetObj);
            }
            else
            {
                SingleObjOperateLost(SignName, ImageTargetObj);
            }

        }catch(Exception e)
        {
            DebugScript.debug(e.Message);
        }
    }
    
    /// <summary>
    /// Reads the whole file synchronously, decrypts it with the key from UnityCallAndroid.getKey,
    /// creates the bundle from memory and clones the model at Index. FileMode.Open throws if the
    /// path does not exist.
    /// </summary>
    public void LoadAssetBundle(string path, GameObject ImageTargetObj)
    {
        // Cleared during the load and set again afterwards only when the sign has more than one
        // bundle.
        isAppearArrow = false;
        m_dic[CurSignName].bundlesUnit[Index].fs = new FileStream(path, System.IO.FileMode.Open);
        byte[] mybyte = new Byte[m_dic[CurSignName].bundlesUnit[Index].fs.Length];
        long i = m_dic[CurSignName].bundlesUnit[Index].fs.Length;
        // 从当前文件中读取字节块，并将其写入字节数组的前一部分。
        while (i > 0) // Blocking operation
        {// 将字节块写入并存储到byte[]
            int count = m_dic[CurSignName].bundlesUnit[Index].fs.Read(mybyte, 0, (int)m_dic[CurSignName].bundlesUnit[Index].fs.Length);
            i -= count;
        }
        StartLoad(ImageTargetObj.name);
        // StartLoad and EndLoad bracket this synchronous creation, so Loading is true only inside
        // this call.
        m_dic[CurSignName].bundlesUnit[Index].assetBundle = AssetBundle.CreateFromMemoryImmediate(PublicMethod.DecryptNV(mybyte, UnityCallAndroid.getKey()));
       
        EndLoad();
        if (m_dic[CurSignName].BundleCount > 1)
        {
            isAppearArrow = true;

        }
        m_dic[CurSignName].CloneObj(ImageTargetObj, Index);
    }
    
    private IEnumerator CloneObj(GameObject ImageTargetObj,int index)
    {
        m_dic[CurSignName].CloneObj(ImageTargetObj, Index);
        yield return new WaitForEndOfFrame();
    }


    /// <summary>
    /// The mode is recorded only when the camera accepts it, so the log shows the last successful
    /// mode. After one second the focus switches to continuous auto.
    /// </summary>
    private IEnumerator SetFocusModeToTriggerAuto()
    {

        if ((CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO)))
        {
            mFocusMode = CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO;
        }
        Debug.Log("Focus Mode Changed To " + mFocusMode);
        yield return new WaitForSeconds(1f);
        SetFocusModeToContinuousAuto();
    }

    private void SetFocusModeToContinuousAuto()
    {

        if ((CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO)))
        {
            mFocusMode = CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO;
        }
        Debug.Log("Focus Mode Changed To " + mFocusMode);
    }
    /// <summary>
    /// Each frame: after a loss, frees the finished bundle when allowed; plays the click sound; and
    /// on Android, a tap after a loss asks for continuous focus.
    /// </summary>
    public void Update()
    {
        if (UnDownLoad && !isAppearArrow)
        {
            if (IsLost)
            {
                if (CurSignName != null)
                {
                    if (m_dic[CurSignName].bundlesUnit[Index].assetBundle != null)
                    {
                        // The bundle is freed only once its WWW has finished; clearing IsLost
                        // stops this from repeating within the same loss.
                        if (m_dic[CurSignName].bundlesUnit[Index].www.isDone)
                        {
                            m_dic[CurSignName].deleteBundle(Index);
                            System.GC.Collect();
                            IsLost = false;
                            Loading = false;
                        }

                    }
                }

            }
        }
        // A touch does not restart the sound while it is still playing.
        if (PublicMethod.OnTouchDown() && ClickSound != null && !ClickSound.isPlaying)
        {
            ClickSound.Play();
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (IsLost)
                {
                    bool CameraFocus = CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
                    if (CameraFocus)
                    {
                        Debug.Log("Focus is true");
                    }
                    else
                    {
                        Debug.Log("Focus is false");
                    }
                }
            }
        }
    }

    public void interaction()
    {

    }

    /// <summary>
    /// Only sets Loading, which OnTrackingLost checks before stopping coroutines.
    /// </summary>
    public void StartLoad(string AssetBundleName)
    {
        Loading = true;
    }
    public void EndLoad()
    {
        Loading = false;
    }

}
