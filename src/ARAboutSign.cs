/*
 * Loads, shows and tears down the 3D products tied to one recognised sign, with every per-product
 * array indexed by the same product index. CloneObj takes a product's loaded asset bundle and
 * instantiates its main asset. It parents the copy under either a fixed "ConstantTarget" object or
 * the image target, then attaches a behaviour component chosen by name through setIsp. The Perform
 * methods forward appear, disappear, interact and free calls to that component. They do nothing
 * for a slot until setIsp has filled it. The delete methods remove those components, destroy the
 * model objects and unload or dispose the bundle data.
 */
using System;
using System.IO;
using UnityEngine;
public class ARAboutSign : MonoBehaviour {
	private string SignName;
	public string[] ProductNumber;//获取标志牌的信息
	public string[] ProductName;
	public ARAboutSignUnit[] bundlesUnit;//各个模型的Unit
	public GameObject[] ProductObjs;
	public GameObject ImageTargetObj;//目标物体
	public string[] OrderListID;//订单号
	public string orderListIds;//产品字符串
	public string[] CodeMode;//标志牌模式
	private ISignPersonality[] isp;

	/// <summary>
	/// Only bundlesUnit, ProductObjs and isp are sized here, from ProductNumbers.Length. The other
	/// arrays are stored as passed, so they must be at least that long for every index used. Each
	/// unit is created empty, so later null checks on a unit pass and only its fields are tested.
	/// </summary>
	public ARAboutSign(string SignName, string[] CodeModes, string[] ProductNumbers, string[] OrderListIDs, string[] ProductNames) {
		this.SignName = SignName;
		bundlesUnit = new ARAboutSignUnit[ProductNumbers.Length];
		for(int i = 0;i < bundlesUnit.Length;i ++) {
			bundlesUnit[i] = new ARAboutSignUnit();
		}
		ProductObjs = new GameObject[ProductNumbers.Length];
		OrderListID = OrderListIDs;
		CodeMode = CodeModes;
		ProductNumber = ProductNumbers;
		ProductName = ProductNames;
		isp = new ISignPersonality[ProductNumbers.Length];
	}

	public int BundleCount {
		get {
			return bundlesUnit.Length;
		}
	}

	/// <summary>
	/// Unlike the other Perform methods, this one calls Free with no null check, so setIsp must
	/// already have run for this index.
	/// </summary>
	public void PerformFree(int index) {
		isp[index].Free();
	}

	public void PerformAppearModel(int index) {
		if (isp[index] != null) {
			isp[index].AppearModel(this.ProductNumber[index], this.ProductObjs[index], this.OrderListID[index]);
		}
		
	}


	public void PerformDisappearModel(int index) {
		if (isp[index] != null) {
            isp[index].DisappearModel();
        }
	}
	public void PerformInteractModel(int index) {
        if (isp[index] == null) {
            return;
        }
        isp[index].InteractModel();
	}
	/// <summary>
	/// The component's type name is "T" followed by the product's code mode, so mode "X" selects a
	/// component named "TX". An existing one is reused so repeated calls don't stack copies.
	/// Whatever is found or added must implement ISignPersonality for the cast to succeed.
	/// </summary>
	public void setIsp(int index) {
		if(ProductObjs[index].GetComponent("T" + CodeMode[index])) {
			isp[index] = (ISignPersonality)ProductObjs[index].GetComponent("T" + CodeMode[index]);
		}else{
			isp[index] = (ISignPersonality)ProductObjs[index].AddComponent("T" + CodeMode[index]);
		}
	}

	/// <summary>
	/// Only slots that were set have their components removed. FadeTex is removed too because a
	/// behaviour such as TVMD adds it to the same model object.
	/// </summary>
	public void deleteIsp() {
		for(int i = 0;i < isp.Length;i ++) {
			if(isp[i] != null) {
				isp[i] = null;
				if(ProductObjs[i].GetComponent("T" + CodeMode[i])) {
					GameObject.Destroy(ProductObjs[i].GetComponent("T" + CodeMode[i]));
				}
				if(ProductObjs[i].GetComponent("FadeTex")) {
					GameObject.Destroy(ProductObjs[i].GetComponent("FadeTex"));
				}
			}
		}
	}

	/// <summary>
	/// Unlike the loop version, this clears the slot unconditionally and skips component removal
	/// when the model is already gone.
	/// </summary>
	public void deleteIsp(int index) {
		isp[index] = null;
		if(ProductObjs[index] != null) {
			if(ProductObjs[index].GetComponent("T" + CodeMode[index])) {
				GameObject.Destroy(ProductObjs[index].GetComponent("T" + CodeMode[index]));
			}
			if(ProductObjs[index].GetComponent("FadeTex")) {
				GameObject.Destroy(ProductObjs[index].GetComponent("FadeTex"));
			}
		}
	}

	/// <summary>
	/// The bundle must already be loaded into bundlesUnit[index], otherwise an error is logged and
	/// nothing is created. setIsp must run before PerformAppearModel, because appearing is a no-op
	/// while the slot is empty.
	/// </summary>
	public void CloneObj(GameObject ImageTargetObj, int index ) {
		ARGlobleManager.PreIsLoad = true;
		if (this.bundlesUnit[index] != null) {
			if(this.bundlesUnit[index].assetBundle != null){
                ProductObjs[index] = GameObject.Instantiate(this.bundlesUnit[index].assetBundle.mainAsset) as GameObject;    
				// The intro video starts only when an "initmove" object exists and has children.
				if(GameObject.Find("initmove") && GameObject.Find("initmove").transform.childCount != 0) {
					StartMovie(index);
				}
				if(!ARGlobleManager.IsARLocality) {
					ProductObjs[index].transform.parent = GameObject.Find("ConstantTarget").transform;
					ProductObjs[index].transform.localPosition = Vector3.zero;
				}else{
					ProductObjs[index].transform.parent = ImageTargetObj.transform;
					ProductObjs[index].transform.localPosition = Vector3.zero;
				}

				setIsp(index);
				PerformAppearModel(index);
	            //释放获取的bundles包的资源  
	            if (bundlesUnit[index] != null && bundlesUnit[index] != null) {  
	                // Unload(false) frees the bundle's own data but keeps the instantiated model
	                // and the assets it already uses alive.
	                bundlesUnit[index].assetBundle.Unload(false);    
	            }
				// With more than one product and multi-delete enabled, the global UnDownLoad flag
				// is cleared.
				if(BundleCount > 1 && ARGlobleManager.IsDeleteModelmulti) {
					ARGlobleManager.UnDownLoad = false;
				}
				if(ARGlobleManager.UnDownLoad) {

				}
			} else {
				Debug.LogError("没有找到你对应的AssetBundle文件");
				return;
			}
		}
	}

	/// <summary>
	/// One name "&lt;ProductNumber&gt;_&lt;i&gt;.mp4" is built per child of "initmove". For
	/// example, product "P" with two children gives P_0.mp4 and P_1.mp4, but only the first is ever
	/// played, looping. The player is attached to the "initmove" child of the object named after
	/// the product number.
	/// </summary>
	public void StartMovie(int index) {
		int movieIndex = 0;
		string[] movieNames = new string[GameObject.Find("initmove").transform.childCount];
		for (int i = 0; i < GameObject.Find("initmove").transform.childCount; i++) {
			movieNames[i] = ProductNumber[index] + "_" + i + ".mp4";
		}
		if (FileManage.FileExists(GlobleMessage.commoditysDataPath + "/" + ProductNumber[index] + "/" + movieNames[movieIndex])) {
			VideoPlaybackBehaviour video;
			if (GameObject.Find(ProductNumber[index]).transform.FindChild("initmove").gameObject.GetComponent<VideoPlaybackBehaviour>() == null) {
				video = GameObject.Find(ProductNumber[index]).transform.FindChild("initmove").gameObject.AddComponent<VideoPlaybackBehaviour>();
				Debug.Log(video);
			} else {
				video = GameObject.Find(ProductNumber[index]).transform.FindChild("initmove").gameObject.GetComponent<VideoPlaybackBehaviour>();
			}
			Debug.Log(video);
			if (video != null) {
				movieIndex = 0;
				video.m_isLoopPlay = true;
				video.isScaleToFitTargetSize = false;
				Debug.Log("play");
				if (FileManage.FileExists(GlobleMessage.commoditysDataPath + "/" + ProductNumber[index] + "/" + movieNames[movieIndex])) {
					video.ReloadPlay(GlobleMessage.commoditysDataPath + "/" + ProductNumber[index] + "/" + movieNames[movieIndex], false);
				} else {
					Debug.Log("没有此视频");
				}
			}
		}
	}

	/// <summary>
	/// Unload(true) also destroys every asset loaded from the bundle, including ones the models
	/// still use. Each unit sits in its own try, so a failure is logged and the loop goes on to the
	/// next unit.
	/// </summary>
	public void deleteAllBundle() {
        for (int i = 0; i < this.BundleCount; i++) {
            try{
            	if(bundlesUnit[i] != null && bundlesUnit[i].assetBundle != null) {
                    bundlesUnit[i].assetBundle.Unload(true);
                    bundlesUnit[i].assetBundle = null;
					bundlesUnit[i].www = null;
					bundlesUnit[i].fs.Dispose();
					bundlesUnit[i].fs.Close();
					GC.Collect();
                }else {
					if(bundlesUnit[i].fs != null) {
						bundlesUnit[i].fs.Dispose();
						bundlesUnit[i].fs.Close();
					}
					bundlesUnit[i].ac = null;
					bundlesUnit[i].www = null;
					GC.Collect();
				}
            }catch(Exception ex)
            {
				Debug.LogError(ex.Message);
			} 						
		}
	}

	/// <summary>
	/// Single-index form of deleteAllBundle; any exception is logged rather than thrown.
	/// </summary>
	public void deleteBundle(int index) {
		try {
			if(bundlesUnit[index].assetBundle != null) {
             	bundlesUnit[index].assetBundle.Unload(true);
				bundlesUnit[index].assetBundle = null;
				bundlesUnit[index].fs.Dispose();
				bundlesUnit[index].fs.Close();
				bundlesUnit[index].www = null;
				GC.Collect();
			}else {
				if(bundlesUnit[index].fs != null) {
					bundlesUnit[index].fs.Dispose();
					bundlesUnit[index].fs.Close();
				}
				bundlesUnit[index].ac = null;
				bundlesUnit[index].www = null;
				GC.Collect();
			}
		}catch(Exception e) {
			Debug.LogError(e.Message);
		}
	}

	/// <summary>
	/// The slot is cleared before Destroy so no later call reaches the dying object.
	/// UnloadUnusedAssets then frees assets nothing references any more.
	/// </summary>
	public void deleteModel(int index) {
		if(ProductObjs[index] != null) {
			GameObject products = ProductObjs[index];
			ProductObjs[index] = null;
			GameObject.Destroy(products);
			Resources.UnloadUnusedAssets();
			GC.Collect();
		}

	}

	/// <summary>
	/// Every model is destroyed and its slot nulled, with one asset unload and one collection
	/// afterwards instead of one per model.
	/// </summary>
	public void deleteAllModel() {
		if(ProductObjs.Length > 0) {
			for (int i = 0; i < ProductObjs.Length; i ++) {
				if(ProductObjs[i] != null){
					GameObject.Destroy(ProductObjs[i]);
					 ProductObjs[i] = null; 
				} 
			}
			Debug.Log ("删除");
			Resources.UnloadUnusedAssets();
			GC.Collect();
		}
	}

}
/// <summary>
/// Holds one product's loading state: the download, the bundle made from it, an async create
/// request and an open file stream.
/// </summary>
public class ARAboutSignUnit {
	public WWW www;//获取AssetBundle文件
	public AssetBundle assetBundle;//把AssetBundle文件转化
	public AssetBundleCreateRequest ac;
	public bool isLost;//是否加载出资源
	public FileStream fs;
}
