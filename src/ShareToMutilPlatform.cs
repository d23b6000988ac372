/*
 * Slides a share panel between its resting and shown local positions with iTween, and while it is
 * out turns the next tap that hits a collider into a share call. Callers store content with
 * RequestMessage and open the panel with PopMessageBox. Update then passes the hit object's name
 * to ShareImage or ShareTuwen and closes the panel. The static allowShare flag records whether the
 * panel is out.
 */
using UnityEngine;
using System.Collections;

public class ShareToMutilPlatform : MonoBehaviour
{
	public const string WECHAT = "logo_wechat";
	public const string WECHATMOMENTS = "logo_wechatmoments";
	public const string QQ = "logo_qq";
	public const string QZONE = "logo_qzone";
	public const string WEIBO = "logo_sinaweibo";

	/// <summary>
	/// Content for the next share. Update acts only while it is non-null, and each RequestMessage
	/// replaces it.
	/// </summary>
	private Hashtable contents = new Hashtable();

	private Camera shareCamera;
	private ShareJavaInterface share;

	private bool isImage = false;

	private Vector3 oldPos;
	public Vector3 uPos;

	public static bool allowShare = false;

	// Use this for initialization
	void Start ()
	{
		shareCamera = this.GetComponent<Camera>();
		// The rest position comes from a sibling named sharebox. Start throws if the parent has no
		// such child.
		oldPos = this.transform.parent.FindChild("sharebox").localPosition;
		share = new ShareJavaInterface();
		share.InitSharePlugins();
	}

	public void RequestMessage(Hashtable contents,bool isImage)
	{
		this.contents = contents;
		this.isImage = isImage;
	}

	public void PopMessageBox(bool defined= false)
	{
		if(!allowShare)
		{
			// With defined true, only the flag changes and the panel does not move.
			if(!defined)
			{
				iTween.MoveTo(this.gameObject,iTween.Hash("position",uPos,"time",0.5f,"islocal",true));
				allowShare = true;
			}
			else
			{
				allowShare = true;
			}
		}
	}

	public void PickupMessageBox(bool defined = false)
	{
		if(allowShare)
		{
			if(!defined)
			{
				iTween.MoveTo(this.gameObject,iTween.Hash("position",oldPos,"time",0.5f,"islocal",true));
				allowShare = false;
			}
			else
			{
				allowShare = false;
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if(allowShare && contents != null)
		{
			if(Input.GetMouseButtonDown(0))
			{
				Ray ray = Camera.main.ScreenPointToRay( Input.mousePosition );
				RaycastHit hit;
				if(Physics.Raycast(ray,out hit))
				{
					// Closing first clears allowShare, so later taps are ignored until the panel
					// opens again.
					PickupMessageBox(false);
					if(isImage)
					{
						share.ShareImage(contents,hit.transform.name);
					}
					else
					{
						share.ShareTuwen(contents,hit.transform.name);
					}
				}
			}
		}

	}

	private static ShareToMutilPlatform instance;
	public static ShareToMutilPlatform Instance {
		get {
			if (instance == null) {
				// The instance is cached once found. While none exists, every access searches the
				// scene again.
				instance = (ShareToMutilPlatform)Object.FindObjectOfType (typeof(ShareToMutilPlatform));
			}
			if (instance == null) {
				Debug.LogError ("An instance of" + (typeof(ShareToMutilPlatform)) + 
					"is needed in the scene,but there is none!");
			}
			return instance;
		}
	}
}
