/*
 * Shows the .jpg files of the folder in PicsDir as pages of textures on the planes in plane, with
 * swipe paging, tap-to-enlarge, and toggle modes that delete or share the pictures picked on the
 * current page. Start reads, sorts and reverses the path list, counts the pages and starts the
 * ShowPics coroutine for page 1. After that, Update and OnGUI route mouse input according to
 * currentState. DeletePics and SharePic are each called twice: the first call enters a selection
 * mode and the second leaves it and acts on the plane indices gathered in delPics. Plane i on page
 * p always maps to list_paths[(p - 1) * picsPerPage + i]. PicsDir must be set before Start runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

/// <summary>
/// 图帕管理
/// </summary>
public class MyGallery : MonoBehaviour
{
    /// <summary>
    /// Set from outside before the scene starts. If it is still empty, Start logs an error and
    /// returns before loading anything or setting a state.
    /// </summary>
    public static string PicsDir = string.Empty;

    //关闭按钮触发，返回的场景名
    public static string backSceneName; 

    /// <summary>
    /// Full file paths in display order: ordinal name order, reversed, so the name that sorts last
    /// is shown first. DeletePics removes entries here so the list stays in step with the files
    /// left on disk.
    /// </summary>
    private List<string> list_paths= new List<string>(); //总图片路径集合
    /// <summary>
    /// Index 0 is shown by FreshPageNumShow when there are no pages, index 1 on entering delete
    /// mode and index 4 on entering share mode.
    /// </summary>
    private string[] tips = { "当前相册没有照片!", "点击选中希望删除的照片,再次按下“删除”按钮可将其删除.",
                                "正在删除,请稍候...", "正在加载,请稍候...", "选中希望分享的一张照片，再次按下“分享”按钮即可."};
    /// <summary>
    /// Holds plane indices on the current page (0 to picsPerPage - 1), not list_paths indices.
    /// Delete mode and share mode both use it, and in share mode it holds at most one entry.
    /// </summary>
    List<int> delPics = new List<int>();            //记录需要删除的图片index
    /// <summary>
    /// 1-based. FreshPageMaxNum clamps it to pageMaxNum, so it becomes 0 once the list is empty.
    /// </summary>
    private int pageCurrentNum = 1;                     //当前页码
    /// <summary>
    /// Ceiling of list_paths.Count / picsPerPage; for example, 13 pictures on 6 planes give 3
    /// pages.
    /// </summary>
    private int pageMaxNum = 1;                         //图片的总页数


    //状态机
    private States currentState;
    /// <summary>
    /// listPic is normal browsing, viewingBigPic means one plane has been moved in front of
    /// BigPicCamera, and Deleting and sharing are the selection modes that DeletePics and SharePic
    /// toggle.
    /// </summary>
    enum States
    {
        none,
        listPic,
        viewingBigPic,
        Deleting,
        loading,
        sharing
    }

    #region 组件变量

    /// <summary>
    /// Set to plane.Length in Start. Every page calculation divides by it, so plane must not be
    /// empty.
    /// </summary>
    private int picsPerPage;    //每页图片数量
    private GameObject bigPicCam;
    /// <summary>
    /// Each plane's name must start with "pic" and carry its two-digit array index in characters 3
    /// and 4. Its first child is the selection mark that the delete and share modes show or hide.
    /// </summary>
    public GameObject[] plane;
    public TextMesh text01;
    /// <summary>
    /// first and second are GUI coordinates recorded in OnGUI and are used only for the swipe test.
    /// </summary>
    private Vector2 first;              //手势滑动起始位置 
    private Vector2 second;             //手势滑动结束位置

    #endregion

    //玩家触摸的起始点&点击的物体名
    private string clickPlaneName;
    /// <summary>
    /// clickPlane and tempPos let the next release put the enlarged plane back where it came from.
    /// </summary>
    private GameObject clickPlane;
    private Vector3 tempPos;
    /// <summary>
    /// Screen position at the press, compared with the release position to tell a tap from a drag.
    /// </summary>
    private Vector2 tempDownPos;

    void Start()
    {
        // Without a folder the gallery stays in its default state and nothing is shown.
        if (PicsDir == string.Empty)
        {
            Debug.LogError("Gallery Path is Null!!", this.gameObject);
            return;
        }
        
        //读取图帕文件夹的中的文件
        list_paths =GetFilesPaths(PicsDir);
        //逆序显示
        list_paths.Reverse();

        //关闭按钮触发，返回的场景名
        if (backSceneName == null || backSceneName.Length == 0)
        {
            // Fallback scene used when no caller set backSceneName.
            backSceneName = "First_List";
        }
 
        //获取当前元素
        bigPicCam = GameObject.Find("BigPicCamera");

        //每页图片数量
        picsPerPage =plane.Length;   

        // Hides every plane first, so planes past the last picture on a short page stay hidden
        // after loading.
        NoPlanes();

        // Must run before ShowPics, which uses pageMaxNum to decide how many pictures the page
        // holds.
        FreshPageMaxNum();

        FreshPageNumShow();
        //加载图片
        StartCoroutine(ShowPics(1));

        //将状态机置于 平面物体展示状态
        currentState = States.listPic;
    }

    void Update()
    {
        // A press is remembered only when it lands on a collider whose name starts with "pic".
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.name.StartsWith("pic"))
                {
                    tempDownPos = Input.mousePosition;
                    clickPlaneName = hit.collider.name;
                }
            }
        }

        // In listPic, a release selects a plane only when it hits the same collider as the press
        // and has moved less than 50 pixels. In viewingBigPic, any release sends the enlarged
        // plane back and returns to listPic.
        if (Input.GetMouseButtonUp(0))
        {
            if (currentState == States.listPic)
            {
                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                // A release that misses the pressed plane or drags 50 pixels or more clears
                // clickPlaneName. A drag that long may instead be a swipe, which OnGUI handles.
                if (Physics.Raycast(ray, out hit))
                {
                    //手指回弹,点击石中照片
                    if( hit.collider.name == clickPlaneName && (Vector2.Distance(Input.mousePosition, tempDownPos) < 50.0f))
                    {
                        //更改状态机
                        currentState = States.viewingBigPic;

                    
                        //记录下点击的平面
                        clickPlane = hit.collider.gameObject;

                        //记录下被击中平面的位置
                        tempPos = hit.collider.transform.position;

                        //图片放大查看; 图片瞬移到摄像机上
                       hit.collider.transform.position = bigPicCam.transform.position;
                    }

                    else
                        //清空元素名
                        clickPlaneName = string.Empty;
                }  
            }
            
            else if (currentState == States.viewingBigPic)
            {
                //将图片传送回原位
                clickPlane.transform.position = tempPos;

                //更改状态机
                currentState = MyGallery.States.listPic;
            }
        }

        //删除图片
        if (currentState == MyGallery.States.Deleting)
        {
            // In delete mode each press on a plane toggles its mark and its entry in delPics, so
            // several pictures can be picked.
            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.collider.name.StartsWith("pic"))
                    {
                       // Reads the plane index from the name, for example "pic03" gives 3. This
                       // relies on the naming rule described on plane.
                       int index = System.Convert.ToInt16(hit.transform.name.Substring(3,2));

                       //删除列表没有这个元素；
                       if (!delPics.Contains(index))
                       {
                           //显示图片的删除标志
                           plane[index].transform.GetChild(0).gameObject.SetActive(true);                           
                           //加入至删除列表
                           delPics.Add(index);
                       }

                       //删除列表里存在；
                       else
                       {
                           //隐藏图片的删除标志
                           plane[index].transform.GetChild(0).gameObject.SetActive(false);
                           //从删除列表里删除
                           delPics.Remove(index);
                       }
                    }
                }
            }

        }

        //分享图片
        if (currentState == MyGallery.States.sharing)
        {
            // In share mode the selection is single: picking a new plane clears every mark and
            // delPics first, and pressing the picked plane again deselects it.
            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.collider.name.StartsWith("pic"))
                    {
                        // Same name-to-index rule as in delete mode.
                        int index = System.Convert.ToInt16(hit.transform.name.Substring(3, 2));

                        //删除列表没有这个元素；
                        if (!delPics.Contains(index))
                        {
                            //一次只能选取一个图片分享
                            delPics.Clear();
                            // Hides the marks on every plane so only the newly picked one shows.
                            foreach (GameObject obj in plane)
                                obj.transform.GetChild(0).gameObject.SetActive(false);

                            //显示图片的分享标志
                            plane[index].transform.GetChild(0).gameObject.SetActive(true);
                            //加入至删除列表
                            delPics.Add(index);
                        }

                        //删除列表里存在；
                        else
                        {
                            //隐藏图片的删除标志
                            plane[index].transform.GetChild(0).gameObject.SetActive(false);
                            //从删除列表里删除
                            delPics.Remove(index);
                        }
                    }
                }
            }

        }
    }

    /// <summary>
    /// A horizontal drag of more than 70 GUI units between MouseDown and MouseUp turns the page.
    /// For example, down at x = 300 and up at x = 200 gives 100 &gt; 70, so PageDown runs. Presses
    /// are recorded in every state, but pages turn only in listPic.
    /// </summary>
    void OnGUI()
    {
        if (Event.current.type == EventType.MouseDown)
        {
            //记录手势开始的位置
            first = Event.current.mousePosition;
        }
        //翻页手势判定
        if (currentState == MyGallery.States.listPic)
        {

            // The release is matched against the most recent MouseDown position.
            if (Event.current.type == EventType.MouseUp)
            {
                //记录手势滑动到结束时的位置
                second = Event.current.mousePosition;

                //向左滑动
                if (first.x - second.x > 70)
                {
                    // A leftward swipe moves to the next page.
                    PageDown(); 
                }

                //向右滑动
                else if ((second.x - first.x) > 70)
                {
                    // A rightward swipe moves to the previous page.
                    PageUp();
                }
                //本次的结束，作为下次的起始
                first = second;
            }
        }
    }
    #region 功能&翻页按钮

    //按钮控制功能区
    public void DeletePics()
    {
        //其他模式下，无法响应
        if (currentState == States.listPic ||
           currentState == States.Deleting)
        {
            //状态机转换
            if (currentState == States.listPic)
                currentState = States.Deleting;
            else if (currentState == States.Deleting)
                currentState = States.listPic;

            //显示删除标志；
            if (currentState == States.Deleting)
            {

                // The first call switches listPic to Deleting and the second switches back. Any
                // other state ignores the call. Entering delete mode shrinks each plane by 0.03 in
                // x and z, and leaving restores the same amount, so scales return to normal only
                // while calls alternate.
                for (int i = 0; i < plane.Length; i++)
                {
                    plane[i].transform.localScale -= new Vector3(0.03f, 0.0f, 0.03f);
                }
                // Replaces the page counter with the delete hint until the mode is left.
                text01.text = tips[1];
            }

            else if (currentState == States.listPic)
            {
                for (int i = 0; i < plane.Length; i++)
                {
                    // Undoes the shrink applied on entering delete mode.
                    plane[i].transform.localScale += new Vector3(0.03f, 0.0f, 0.03f);
                }
                // Puts the page counter back in place of the hint.
                FreshPageNumShow();
            }


            // Pictures are picked only inside delete mode, so this block acts on the call that
            // leaves it, with the picks from the current page.
            if (delPics.Count != 0)
            {
                //序列号降序排序
                delPics.Sort();
                // Descending order lets RemoveAt run on the highest list index first, so lower
                // indices stay valid. For example, removing 5 and then 2 is correct, but removing
                // 2 first would shift 5 down to 4.
                delPics.Reverse();

                //遍历当前页的需要删除的照片列表
                foreach (int i in delPics)
                {
                    //删除照片
                    int realIndex = (pageCurrentNum - 1) * picsPerPage+i;
                    // Removes the file from disk; the list entry is removed in the second pass.
                    FileInfo fileInfo = new FileInfo(list_paths[realIndex]);
                    fileInfo.Delete();

                    //关闭当前的删除标志
                    plane[i].transform.GetChild(0).gameObject.SetActive(false);
                }

                //删除相册总图片的路径信息
                foreach(int i in delPics)
                {
                    // Uses the same descending order and the same page offset as the delete pass.
                    int realIndex = (pageCurrentNum - 1) * picsPerPage + i;
                    list_paths.RemoveAt(realIndex);
                }
                // Empties the selection so the next visit to delete mode starts fresh.
                delPics.Clear();

                //删除平面上的物体
                NoPlanes();

                //更新页码信息
                FreshPageMaxNum();

                // If the last page has emptied, FreshPageMaxNum has already pulled pageCurrentNum
                // back. For example, with 7 pictures on 6 planes, deleting the only picture on
                // page 2 leaves 1 page and reloads page 1. If no pictures remain, both values are
                // 0 and ShowPics loads nothing.
                FreshPageNumShow();

                //重新加载当前页的图片
                StartCoroutine(ShowPics(pageCurrentNum));
            }
        }
    }
    /// <summary>
    /// Toggles between listPic and sharing in the same way DeletePics toggles delete mode, and
    /// calls from any other state are ignored. The call that leaves share mode with a picture
    /// picked shares that picture.
    /// </summary>
    public void SharePic()
    {
        //其他模式下，无法响应
        if (currentState == States.listPic ||
           currentState == States.sharing)
        {
            //状态机转换
            if (currentState == States.listPic)
                currentState = States.sharing;
            else if (currentState == States.sharing)
                currentState = States.listPic;

            //显示分享标志；
            if (currentState == States.sharing)
            {

                // Entering share mode shrinks the planes by the same 0.03 that DeletePics uses,
                // and leaving restores it.
                for (int i = 0; i < plane.Length; i++)
                {
                    plane[i].transform.localScale -= new Vector3(0.03f, 0.0f, 0.03f);
                }
                // Replaces the page counter with the share hint.
                text01.text = tips[4];
            }

            else if (currentState == States.listPic)
            {
                for (int i = 0; i < plane.Length; i++)
                {
                    plane[i].transform.localScale += new Vector3(0.03f, 0.0f, 0.03f);
                }
                // Puts the page counter back when share mode is left.
                FreshPageNumShow();
            }

            // Nonempty only if a plane was picked in share mode, and then it holds exactly one
            // entry.
            if (delPics.Count != 0)
            {
                DebugScript.debug("Share Image to");
                
                //获取路径
                int realIndex = (pageCurrentNum - 1) * picsPerPage +delPics[0];
                // Converts the picked plane index to the list index on the current page.
                string path = list_paths[realIndex];

                //一次只能分享一张照片
                delPics.Clear();
                // Clears every mark before handing off the share.
                foreach (GameObject obj in plane)
                    obj.transform.GetChild(0).gameObject.SetActive(false);


                //更新页码信息
                FreshPageMaxNum();
                //更新当选页码
                FreshPageNumShow();

                // The share request carries the file path, a title, a description and a link. It
                // is passed with this object's name to UnityCallAndroid.ShareImage.
                Hashtable shareInfo = new Hashtable();
                shareInfo["path"] = path;  
                shareInfo["title"] = "AR魔法相册";  
                shareInfo["description"] = "——AR学校";  
                shareInfo["url"] = "http://ar.example/web/amazingimageController/index";  
                UnityCallAndroid.ShareImage(shareInfo,this.gameObject.name);

            }
        }
    }

    #endregion

    #region 图片资源&翻页

    /// <summary>
    /// 获取相册下的所有图片
    /// </summary>
    /// <param name="picPath">图片文件夹</param>
    /// <returns>文件列表</returns>
    private List<string> GetFilesPaths(string picPath)
    {
         // Returns an empty list when the folder does not exist.
         List<string> paths = new List<string>();
        if (System.IO.Directory.Exists(picPath))
        {
            // Takes only .jpg files in the folder itself, not in subfolders.
            string[] files = System.IO.Directory.GetFiles(picPath, "*.jpg");
            // Ordinal sorting gives the same order whatever order the file system lists names in.
            // Start then reverses it.
            System.Array.Sort(files, System.StringComparer.Ordinal);
            for (int i = 0; i < files.Length; i++)
            {
                paths.Add(files[i]);
            }

        }
        // Paths are full paths as returned by Directory.GetFiles.
        return paths;
    }

    /// <summary>
    /// 将相应页码的图片加载到相应平面上
    /// </summary>
    /// <param name="pageNum">页码</param>
    /// <returns></returns>
    IEnumerator ShowPics(int pageNum)
    {
        // Pulls a page past the end back to the last page and keeps pageCurrentNum in step.
        if (pageNum > pageMaxNum)
        {
            pageNum = pageMaxNum;
            pageCurrentNum = pageMaxNum;
        }

        // Index in list_paths of the picture shown on plane 0.
        int firstPicIndex = (pageNum - 1) * picsPerPage;
        int amount=0;

        // Full pages get picsPerPage pictures. The last page gets the remainder, or a full page
        // when the count divides evenly and is not zero. For example, 13 pictures on 6 planes give
        // page 3 a single picture, at index 12.
        if (pageNum < pageMaxNum)
        {
            amount = picsPerPage;
        }
        else if (pageNum == pageMaxNum)
        {
            if((list_paths.Count% picsPerPage)!=0)            
                amount = list_paths.Count % picsPerPage;
            else if(list_paths.Count !=0 )  
                amount=picsPerPage;
        } 

        //遍历相应页的图片；
        if (pageNum<=pageMaxNum && pageNum>=1)
        {
            for(int i=0;i<amount;i++)
            {
                WWW www = new WWW("file:///" + list_paths[firstPicIndex+i]);
                yield return www;
                if (www.isDone)
                {
                    // A plane is shown only after its texture has arrived, so planes past amount
                    // stay hidden from NoPlanes.
                    plane[i].SetActive(true);
                    plane[i].GetComponent<Renderer>().material.mainTexture = www.texture;
                }
                // Releases the loader after its texture has been assigned to the plane's material.
                www.Dispose();
            }
        }
    }


    /// <summary>
    /// 重新计算总页码数量
    /// </summary>
    private void FreshPageMaxNum()
    {
        // Integer ceiling division; for example, 12 pictures on 6 planes give 2 pages and 13 give
        // 3.
        if (list_paths.Count % picsPerPage == 0)
            pageMaxNum = list_paths.Count / picsPerPage;
        else
            pageMaxNum = list_paths.Count / picsPerPage+1;

        // Keeps the current page in range after deletions. With no pictures this sets it to 0.
        if (pageCurrentNum > pageMaxNum)
            pageCurrentNum = pageMaxNum;
    }

    private void FreshPageNumShow()
    {
        // Shows the current page over the page count.
        text01.text = "第 "+pageCurrentNum+"/" +pageMaxNum+" 页";
        // With no pages the counter is replaced by the empty-album tip.
        if (pageMaxNum == 0)
        {
            text01.text = tips[0];
        }
    }

    //翻一页
    private void PageDown()
    {
        // Advances one page. On the last page the clamp undoes the step and nothing reloads.
        pageCurrentNum++;

        if (pageCurrentNum > pageMaxNum)
        {
            pageCurrentNum = pageMaxNum;
        }


        else
        {
            // Order matters: update the label, stop any page still loading, hide the planes, free
            // old textures, then load the new page.
            FreshPageNumShow();

            //先终止图片加载
            StopAllCoroutines();

            //没有图片
            NoPlanes();

            // Runs again after NoPlanes' own cleanup, just before the next load starts.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();

            //加载图片
            StartCoroutine(ShowPics(pageCurrentNum));
        }
    }

    //返回上一页
    private void PageUp()
    {
        // Goes back one page. On page 1 the clamp undoes the step and nothing reloads.
        pageCurrentNum--;
        if (pageCurrentNum < 1)
        {
            pageCurrentNum = 1;
        }


        else 
        {
            // Same reload order as PageDown.
            FreshPageNumShow();
            // Stops a page still loading so it cannot keep writing textures into the planes.
            StopAllCoroutines();

            NoPlanes();

            // Frees textures from the page just left before loading the next one.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();

            StartCoroutine(ShowPics(pageCurrentNum));
        } 
    }

    #endregion

    /// <summary>
    /// 无图片
    /// </summary>
    private void NoPlanes()
    {
        // Hides every plane and its selection mark. ShowPics shows planes again one by one as
        // their textures load.
        foreach (GameObject obj in plane)
        {
            obj.transform.GetChild(0).gameObject.SetActive(false);
            obj.SetActive(false);
        }

        // Releases assets that are no longer referenced, such as textures from a previous page,
        // then forces a collection.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// 拷贝相册下的图片到android系统相册
    /// </summary>
    private void SaveImagesToAlbum()
    {
        // Copies every listed file that still exists into the system album, using its file name
        // alone as the target name.
        foreach (string path in list_paths)
        {
            FileInfo fileInfo = new FileInfo(path);
            string fileName = fileInfo.Name;

            //拷贝
            if (FileManage.FileExists(path))
            {
                UnityCallAndroid.CopyPicToDCIM(path, fileName);
            }
        }
    }

}
