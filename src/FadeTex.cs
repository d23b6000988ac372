/*
 * Loads images into groups of scene objects and crossfades between the groups with iTween, and
 * also drives a frame-by-frame texture swap on a second set of "SP" objects. Awake gathers the SP
 * objects from the children of a child named "SPCount", reading a path of child indices from each
 * child's name. Init must run before ToFade, Free or LoadTexture. It rebuilds m_TexObjs from named
 * scene objects, sets their alpha to 0, and then either reads SP frames from disk or starts the
 * LoadTexture coroutine, which downloads and decrypts the images. While a fade runs, isTweenIng
 * blocks ToFade. An iTween completion callback clears that flag and moves Index on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;


public class FadeTex : MonoBehaviour
{
	/// <summary>
	/// One list per texture slot, indexed like Init's loop; each list holds the named objects found
	/// for that slot followed by all their descendants.
	/// </summary>
	private List<List<GameObject>> m_TexObjs;
	private List<GameObject> sp_TexObjs;
	private List<GameObject> TextureList;
	
	private int TextureCount;
	
	GameObject g_CurSearchObject;
	
	/// <summary>
	/// True from the first FadeTo that registered a completion callback until that callback runs;
	/// FadeTo calls made meanwhile register none, so a batch of fades reports completion once.
	/// </summary>
	private bool isExcuting = false;

		public int Index = 0;

	/// <summary>
	/// Starts true, so ToFade does nothing until a fade completes, normally firstITweenComplate
	/// after slot 0's images have loaded.
	/// </summary>
	public bool isTweenIng = true;
		private string TexturePath;
		private string MagicPicTexturePath;
		private int SPTextureCount;
		/// <summary>
		/// The object cursor and the texture cursor advance together in ChangeMagicPicSpTexture but
		/// wrap independently, because the object count and the frame count can differ.
		/// </summary>
		private int currentSPOBJIndex = 0;
		private int currentSPTextureIndex = 0;
	
		public Texture2D [] magicpicspTextures;

		//初始化
		void Start ()
		{
	
		}
	
		void Awake(){
		
			sp_TexObjs = new List<GameObject> ();
			for (int i = 0; i < this.transform.childCount; i++)
			{
				g_CurSearchObject = this.transform.GetChild (i).gameObject;
				if (g_CurSearchObject.name.Equals ("SPCount")) {
						
						for (int j = 0; j < g_CurSearchObject.transform.childCount; j++) {
								// Each grandchild under "SPCount" is registered only by its name,
								// which must follow the "SP_n_n..." pattern parsed below.
								JudgmentAndGetCurGameObj (g_CurSearchObject.transform.GetChild (j).gameObject.name);
			
			
						}
			
			
			
				}
			
			
				
			
			}
	
	}
	
	
	
	void JudgmentAndGetCurGameObj (string sGameObjName)
	{
		
		// For example, "SP_0_2_1" splits into ["SP","0","2","1"], giving childIndices [0,2,1];
		// int.Parse throws if any part after the first is not an integer, and names whose first
		// part is not "SP" are parsed but discarded.
		string [] splitstrs = sGameObjName.Split ('_');
		
		int [] childIndices = new int[splitstrs.Length - 1]; 
		
		for (int i = 0; i < splitstrs.Length - 1; i++) {
			
			childIndices [i] = int.Parse (splitstrs [i + 1]);
			
		}
		
		if (splitstrs [0].Equals ("SP")) {
				
				sp_TexObjs.Add (SearchAppointObject (childIndices));
				
		}
		
			
	}
	
	
	/// <summary>
	/// 查找对应GameObject.
	/// </summary>
	/// <returns>The appoint index.</returns>
	/// <param name="nIndex">N index.</param>
	GameObject SearchAppointObject (int [] nIndex)
	{
		
		GameObject curTargetGameObj = null;
		
		// The path starts at this object and skips the first index, so [0,2,1] resolves to
		// GetChild(2).GetChild(1); a single index returns this object itself, and an empty array
		// returns null.
		if (nIndex.Length == 1) {
			
			curTargetGameObj = gameObject;
			
		} else if (nIndex.Length > 1) {
			curTargetGameObj = gameObject;
			
			for (int i = 0; i < nIndex.Length - 1; i++) {
			
				curTargetGameObj = curTargetGameObj.transform.GetChild (nIndex [i + 1]).gameObject;
				
			}
			
		}
		
		return curTargetGameObj;
		
		
	}
	
	/// <summary>
	/// 初始化.
	/// </summary>
		public void Init (string TexturePath, int TextureCount, string productName,string orderlistid, bool isMagicPic = false)
		{
		// Each call starts a new list; textures from a previous Init are only released by calling
		// Free first.
		m_TexObjs = new List<List<GameObject>> ();//清空
	
		Index = 0;

		// TexturePath is a file URL for WWW, while MagicPicTexturePath is a plain path for
		// FileStream and Directory.GetFiles.
		this.TexturePath = "file:///" + ARGlobleManager.TexturePath + orderlistid+"/";
		MagicPicTexturePath = ARGlobleManager.TexturePath + orderlistid+"/";

		this.TextureCount = TextureCount;
			print(TextureCount);
			
		for (int i = 0; i < TextureCount; i++) {
			//清空再添加
		
			TextureList = new List<GameObject> ();
			// TextureList and m_TexObjs[i] are the same list, so the objects added by SetFadeObj
			// and the descendants added by FindChild end up together in slot i.
			m_TexObjs.Add (TextureList);
			
			// For i = 2 and productName "cup" the names tried are "NP2_movie_cup", "NP2_cup" and
			// "NP2_1_cup"; any name that is not found adds nothing.
			SetFadeObj ("NP" + i + "_movie_" + productName, i);
			SetFadeObj ("NP" + i + "_" + productName, i);
			SetFadeObj ("NP" + i + "_" + 1 + "_" + productName, i);

		}

			Resources.UnloadUnusedAssets();	
			GC.Collect();
			isTweenIng = true;

		// SP frames are read from disk only while magicpicspTextures is still null;
		// LoadAndSetSPTexture assigns it, so later magic-pic Inits reuse the frames already
		// loaded.
		if (isMagicPic) {
			string[] images =System.IO.Directory.GetFiles(ARGlobleManager.TexturePath+orderlistid+"/","SP*");
			SPTextureCount=images.Length;
			if (this.magicpicspTextures == null)
				LoadAndSetSPTexture (0);
			print (SPTextureCount);
		} else
			StartCoroutine (LoadTexture ());
	}
	
	public void SetFadeObj (string Name, int i) {
			if (GameObject.Find (Name)) {
					GameObject g_SearchObj = GameObject.Find (Name);
						TextureList.Add (g_SearchObj);
						// When this component's own object is named like "X_movie_...", the found
						// object is still listed, but its alpha and children are left as they are.
						if (this.name.Split ('_').Length > 1 && this.name.Split ('_') [1] == "movie")
								return;
						// Setting the colour on sharedMaterial changes every renderer that uses
						// this material; starting at alpha 0 lets the later FadeTo bring the image
						// in.
						g_SearchObj.renderer.sharedMaterial.color = new Color (1f, 1f, 1f, 0f);
						FindChild (g_SearchObj, i);
						
					
								}
		
	}

	/// <summary>
	/// Walks the tree depth-first, adding each descendant to slot i and making it transparent;
	/// every descendant is expected to have a renderer.
	/// </summary>
	private void FindChild (GameObject o, int i) {
		foreach (Transform childTransfrom in o.transform) {
			m_TexObjs [i].Add (childTransfrom.gameObject);
			childTransfrom.gameObject.renderer.sharedMaterial.color = new Color (1f, 1f, 1f, 0f);
			FindChild (childTransfrom.gameObject, i);
		}
	}
	
	public void Free () {
			// Releases only the main texture of the first object in each slot, so each slot is
			// expected to hold at least one object.
			if(m_TexObjs.Count > 0){
			for(int i = 0; i < m_TexObjs.Count; i++){
					if(m_TexObjs[i][0] != null){
						Destroy(m_TexObjs[i][0].renderer.sharedMaterial.mainTexture);
						m_TexObjs[i][0].renderer.sharedMaterial.mainTexture = null;
					}
				}
			}
			if (TextureList != null && m_TexObjs != null) {	
				m_TexObjs.Clear ();
				TextureList.Clear ();
			}
			Resources.UnloadUnusedAssets();	
			GC.Collect();
			
	}

		/// <summary>
		/// iTween calls completeMethod by name on this object through oncompletetarget; it must be
		/// iTweenComplate or firstITweenComplate.
		/// </summary>
		public void IITweenFadeTo (GameObject obj, float alpha, float time, string completeMethod) {
				if (!isExcuting) {
						iTween.FadeTo (obj, iTween.Hash ("amount", alpha, "time", time, "easetype", iTween.EaseType.linear, "oncomplete", completeMethod, "oncompletetarget", this.gameObject));
						isExcuting = true;
				} else {
						
						iTween.FadeTo (obj, iTween.Hash ("amount", alpha, "time", time, "easetype", iTween.EaseType.linear));
				}
				isTweenIng = true;
		}

		public void IITweenFadeOut (GameObject obj, float alpha, float time) {
				
				iTween.FadeTo (obj, iTween.Hash ("amount", alpha, "time", time, "easetype", iTween.EaseType.linear));
				isTweenIng = true;
		}
	
	/// <summary>
	/// Moves Index to the next group and wraps around: with 3 groups it goes 0→1→2→0.
	/// </summary>
	void iTweenComplate () {
			isExcuting = false;
			isTweenIng = false;
			if (Index < m_TexObjs.Count - 1) {
			Index++;
		} else {
			Index = 0;
		}
	}

		/// <summary>
		/// Clears the flags after the first group fades in, leaving Index at 0.
		/// </summary>
		void firstITweenComplate () {
				isTweenIng = false;
				isExcuting = false;
		}

		//魔法动画 SP贴图转换
		public void LoadAndSetSPTexture (int sp_Index = 0)
		{
		// With sp_Index 0 and three files, this reads SP0.jpg, SP1.jpg and SP2.jpg; a missing file
		// throws out of the method. If there are no SP objects, the array stays all null.
		magicpicspTextures = new Texture2D [SPTextureCount];
			if (sp_TexObjs.Count > 0) {
					
					
					for (int i = 0; i < SPTextureCount; i++) {
						
							string fileName = "SP"+ (i+sp_Index);
						
							FileStream fs = new FileStream(MagicPicTexturePath+fileName +".jpg",FileMode.Open);
							long length = fs.Length;
							byte[] result = new byte[length];
							fs.Read(result,0,result.Length);
							Texture2D C_texture  = new Texture2D(100,100);
							
							C_texture.LoadImage(result);
							
							magicpicspTextures [i] = C_texture;
						if(i == 0)
							ChangeMagicPicSpTexture();//第一帧立即转换
							fs.Flush();
							fs.Close();
							
							
					}
							
				
			}
			
		}

	
		//魔法画面贴图转换
		//在GlobleManager 帧频设置完成后替换图片
		public void ChangeMagicPicSpTexture()
		{
		// With 2 objects and 3 frames, successive calls pair (object, frame) as (0,0), (1,1),
		// (0,2), (1,0).
		sp_TexObjs [currentSPOBJIndex].renderer.sharedMaterial.mainTexture = magicpicspTextures [currentSPTextureIndex];
				Color tempColor = new Color (1f, 1f, 1f, 1f);//不透明
				sp_TexObjs [currentSPOBJIndex].renderer.sharedMaterial.color = tempColor;
				currentSPOBJIndex++;
				currentSPTextureIndex++;
				if (currentSPTextureIndex >= SPTextureCount)
						currentSPTextureIndex = 0;
				if (currentSPOBJIndex >= sp_TexObjs.Count)
						currentSPOBJIndex = 0;
		
		
		}
	
		public IEnumerator LoadTexture () { // 加 载 图片
		
		
		
			if(m_TexObjs.Count > 0){
				for(int i = 0; i < m_TexObjs.Count; i++){
					for(int j = 0; j < m_TexObjs[i].Count; j++){
						if(m_TexObjs[i][j]){
							

							// The image name is the object name up to its last underscore, so
							// "NP0_1_cup" loads "NP0_1.png"; a name with no underscore makes
							// Remove throw.
							int _index = m_TexObjs [i] [j].name.LastIndexOf ("_");
							string LoadImageStr = m_TexObjs [i] [j].name.Remove (_index, m_TexObjs [i] [j].name.Length - _index);


							using(WWW www = new WWW(TexturePath + LoadImageStr + ".png")){
									// Each yield waits for one download, so the images load one
									// after another.
									yield return www;

									if(www.error == null){


										Texture2D tex = new Texture2D(100, 100);
										// The downloaded bytes are decrypted with
										// PublicMethod.DecryptNV, using the key from
										// UnityCallAndroid.getKey, before LoadImage decodes them.
										tex.LoadImage (PublicMethod.DecryptNV(www.bytes,UnityCallAndroid.getKey()));
										SetTexture(i, j, www, tex);
									}
							}
						}
					}
				}
			}
			//SP动画贴图设置
			if(sp_TexObjs.Count > 0){
					for(int i = 0; i < sp_TexObjs.Count; i++){
						// The image name is the part of the name before the first underscore, so
						// an object named "SP3_x" loads "SP3.png".
						string loadingImgName = sp_TexObjs [i].name.Split ('_') [0];
						print(TexturePath);
							WWW www = new WWW(this.TexturePath + loadingImgName + ".png");
									yield return www;
								print(www);
									if(www.error == null){
										Texture2D tex = new Texture2D(100, 100);
										tex.LoadImage (PublicMethod.DecryptNV(www.bytes,UnityCallAndroid.getKey()));
									if(www.error == null){
										sp_TexObjs[i].renderer.sharedMaterial.mainTexture = tex;
										Color tempColor = new Color(1f,1f ,1f ,1f);//不透明
										sp_TexObjs[i].renderer.sharedMaterial.color = tempColor;
								}
								}else{
									
										Debug.LogError(string.Empty + this.TexturePath + loadingImgName + ".png"); }
								www.Dispose();
							
					}
				}
	}
	
	void SetTexture(int i, int j, WWW www, Texture2D tex){
		
			if(www.error != null){
				Debug.LogError(www.error);
			}else{
				// An object with a SpriteRenderer gets a new sprite, pivoted at its centre, that
				// covers the whole texture; any other object gets the texture on its material.
				if(www.isDone && m_TexObjs[i][j]){
						if(m_TexObjs[i][j].GetComponent<SpriteRenderer>()){
							m_TexObjs[i][j].GetComponent<SpriteRenderer>().sprite = Sprite.Create(tex,new Rect(0,0,tex.width,tex.height),new Vector2(.5f, .5f));
						}else {
								
								m_TexObjs[i][j].renderer.sharedMaterial.mainTexture = tex;}
				// Only slot 0 fades in on load; the first object whose fade registers a callback
				// clears isTweenIng through firstITweenComplate.
				if(i == 0){
					IITweenFadeTo(m_TexObjs[0][j], 1f, 1f, "firstITweenComplate");
				}
			}
				
			}
		}
	
		void Update () {

		if (!ARGlobleManager.IsFound) {
				
			
				return;
				
				}
		
	
}
	
	/// <summary>
	/// 
	/// 图片切换2封装.畫像デファインの方法
	/// </summary>
	/// <param name="time">Time.</param>
	public void ToFade(float time)
	{
		// Fades group Index out and the next group in, wrapping to group 0 after the last; only
		// the first FadeTo in the batch registers iTweenComplate, which then advances Index.
		if(isTweenIng){return;}
		if(Index < m_TexObjs.Count - 1)
		{

			//当前图片变透明
			for(int i=0; i < m_TexObjs[Index].Count; i++)
			{
				IITweenFadeOut(m_TexObjs[Index][i], 0, time);//当前图片透明方法
			}

			//下一张图片变不透明
			for(int i=0; i < m_TexObjs[Index+1].Count; i++)
			{
				IITweenFadeTo(m_TexObjs[Index+1][i],1,time,"iTweenComplate");
			}
		}
		else
		{
			for(int i=0; i < m_TexObjs[Index].Count; i++)
			{
				IITweenFadeOut(m_TexObjs[Index][i],0,time);
			}
			
			for(int i=0; i < m_TexObjs[0].Count; i++)
			{
				IITweenFadeTo(m_TexObjs[0][i],1,time,"iTweenComplate");
			}
		}
	}

	/// <summary>
	/// 图片切换2封装.
	/// </summary>
	public void ToFade()
	{
		// Behaves like ToFade(float) with a fixed time of one second.
		if(isTweenIng){return;}
		if(Index < m_TexObjs.Count - 1)
		{
		
			//当前图片变透明
			for(int i=0; i < m_TexObjs[Index].Count; i++)
			{
				IITweenFadeOut(m_TexObjs[Index][i], 0, 1);
			}
			
			//下一张图片变不透明
			for(int i=0; i < m_TexObjs[Index+1].Count; i++)
			{
				IITweenFadeTo(m_TexObjs[Index+1][i],1,1,"iTweenComplate");
			}
		}
		else
		{
				//当前图片变透明
				for(int i=0; i < m_TexObjs[Index].Count; i++)
			{
				IITweenFadeOut(m_TexObjs[Index][i],0,1);
			}
				//第一张图片变不透明
			for(int i=0; i < m_TexObjs[0].Count; i++)
			{
				IITweenFadeTo(m_TexObjs[0][i],1,1,"iTweenComplate");
			}
		}
	}

	/// <summary>
	/// 图片切换2封装.
	/// <param name="index">Index.</param>
	/// </summary>
	public void ToFade(int index)
	{
		// The given index chooses which groups fade, but Index is not set from it: from Index 0,
		// ToFade(2) with 4 groups fades 2 into 3 and then moves Index to 1.
		if(isTweenIng){return;}
		if(index < m_TexObjs.Count - 1)
		{
			
			//当前图片变透明
			for(int i=0; i < m_TexObjs[index].Count; i++)
			{
				IITweenFadeOut(m_TexObjs[index][i], 0, 1);
			}
			
			//下一张图片变不透明
				for(int i=0; i < m_TexObjs[index + 1].Count; i++)
			{
				IITweenFadeTo(m_TexObjs[index + 1][i],1,1,"iTweenComplate");
			}
		}
		else
		{
			for(int i=0; i < m_TexObjs[index].Count; i++)
			{
				IITweenFadeOut(m_TexObjs[index][i],0,1);
			}
				//第一张图片变不透明
			for(int i=0; i < m_TexObjs[0].Count; i++)
			{
				IITweenFadeTo(m_TexObjs[0][i],1,1,"iTweenComplate");
			}
		}
	}
}
