/*
 * Turns left-mouse press and release into touch-point state, then raycasts to deliver press and
 * release events to TouchObject components. UIEventControl.Update refreshes the static touchPoints
 * each frame, ControlTouchPoint detects changes by comparing touch with lastTouch, and
 * SendTouchPointEvent picks a layer-9 hit on press and records it per point id in
 * pointForTouchObject. On release every recorded object for that id gets touchUp, which decides
 * whether the press was a tap. UIEventControl.Start must create the points before any TouchObject
 * reads them.
 */
using UnityEngine;
using System.Collections.Generic;
using Vuforia;

/// <summary>
/// Start needs a scene object named ListViewHandle carrying a ListViewHandle component, whose
/// handlers then receive this object's press and release events.
/// </summary>
public class TouchObject : MonoBehaviour
{
	public delegate void TouchDownEvent(int pid, GameObject obj);
	public delegate void TouchUpEvent(int pid, GameObject obj, bool activeEvent);
	
	public List<int> touchId = new List<int>();
	
	/// <summary>
	/// Only one press time and position are stored, so a second simultaneous id overwrites the
	/// first.
	/// </summary>
	private float touchDownTime;
	private Vector3 touchDownPos;
	
	public TouchDownEvent TouchDown;
	public TouchUpEvent TouchUp;
	// Use this for initialization
	private void Start()
	{
		ListViewHandle li =	GameObject.Find("ListViewHandle").GetComponent<ListViewHandle>();
		TouchDown += li.touchDown;	
		TouchUp += li.touchUp;	
	}
	
	public void touchDown(int pid)
	{
		touchId.Add(pid);
		touchDownTime = Time.time;
		touchDownPos = UIEventControl.GetTouchPointPos(pid);
		UIEventControl.touchPoints[pid].iscollider = true;
		if(TouchDown != null)
		{
			TouchDown(pid, gameObject);
		}
	}
	
	public void touchUp(int pid, bool isCast)
	{
		// No TouchUp is raised when the release ray misses this object. A tap means release within
		// 0.3 s and within 0.1 world units of the press point: released after 0.2 s having moved
		// 0.05 reports true. The end position is the one stored on the last frame the button was
		// held, because Update stops updating it once touch is false.
		touchId.Remove(pid);
		if(isCast && TouchUp != null)
		{
			if(Time.time - touchDownTime < 0.3f && Vector3.Distance(touchDownPos, UIEventControl.GetTouchPointPos(pid)) < 0.1f)
			{
				TouchUp(pid, gameObject, true);
			}
			else
			{
				TouchUp(pid, gameObject, false);
			}
		}
	}
}

public class UIEventControl : MonoBehaviour 
{
	public delegate void TouchDownEvent();
	public delegate void TouchUpEvent();
	
	public UnityEngine.Camera camera;
	
	public TouchObject[] touchObjects;
	
	public float cameraDis = 10;
	
	public static bool pause = false;
	
	/// <summary>
	/// Slot 0 is the only one driven by mouse input; slot 1 is replaced with a fresh, untouched
	/// point whenever exactly one touch is present.
	/// </summary>
	public static TouchPoint[] touchPoints = new TouchPoint[2];
	
	/// <summary>
	/// Filled on press and emptied on release, per point id.
	/// </summary>
	public static Dictionary<int, List<TouchObject>> pointForTouchObject = new Dictionary<int, List<TouchObject>>();
	
	public TouchDownEvent TouchDown;
	public TouchUpEvent TouchUp;
	
	public static int SceneStatic = 0;
	
	private void Start ()
	{
		touchPoints[0] = new TouchPoint();
		touchPoints[1] = new TouchPoint();
	}
	
	private void Update () 
	{
		if(!pause)
		{
			if(Input.touchCount == 1)
			{
				touchPoints[1] = new TouchPoint();

				float x = Input.mousePosition.x;
				float y = Input.mousePosition.y;

				if(Input.GetMouseButtonDown(0))
				{
					touchPoints[0].touch = true;
				}
				
				if(Input.GetMouseButtonUp(0))
				{
					touchPoints[0].touch = false;
				}
				
				if(touchPoints[0].touch)
				{
					// position is the world point cameraDis units in front of the camera under the
					// cursor; ray runs from the camera through the cursor.
					touchPoints[0].position = camera.ScreenToWorldPoint(new Vector3(x, y, cameraDis));
					touchPoints[0].ray = camera.ScreenPointToRay(new Vector3(x, y, 0));
				}
			}
			else
			{
				float x = Input.mousePosition.x;
				float y = Input.mousePosition.y;

				if(Input.GetMouseButtonDown(0))
				{
					touchPoints[0].touch = true;
				}
				
				if(Input.GetMouseButtonUp(0))
				{
					touchPoints[0].touch = false;
				}
				
				if(touchPoints[0].touch)
				{
					touchPoints[0].position = camera.ScreenToWorldPoint(new Vector3(x, y, cameraDis));
					touchPoints[0].ray = camera.ScreenPointToRay(new Vector3(x, y, 0));
				}
			}
			ControlTouchPoint();
		}
	}
	
	private void ControlTouchPoint()
	{
		for(int i=0; i<touchPoints.Length; i++)
		{
			// lastTouch is updated only after dispatch, so each state change fires exactly once.
			if(touchPoints[i].lastTouch !=touchPoints[i].touch)
			{
				if(touchPoints[i].touch)
				{
					if(TouchDown != null)
					{
						TouchDown();
					}
					ChangeEventState(i,1);
				}
				else
				{
					if(TouchUp != null)
					{
						TouchUp();
					}
					ChangeEventState(i,0);
				}
				
				touchPoints[i].lastTouch = touchPoints[i].touch;
			}
		}
	}
	
	private void ChangeEventState(int pointid, int type)
	{
		// When the flag is off, the change is still consumed, so a release then leaves any
		// recorded objects in the dictionary until a later release for that id.
		if(GlobleMessage.UIEvent)
		{
			SendTouchPointEvent(pointid, type);
		}
	}
	
	private void SendTouchPointEvent(int pointid, int type)
	{
		if(type == 1)
		{
			GameObject castObj = null;
			
			// Limited to layer 9 within 100000 units.
			RaycastHit[] hits = Physics.RaycastAll(touchPoints[pointid].ray, 100000, 1<<9);
			
			if(hits != null && hits.Length > 0)
			{
				// Picks the hit object with the smallest transform z, not the nearest hit: hits at
				// z 5 and z 2 select the z 2 object. Objects at z 100000 or beyond are never
				// picked.
				float z = 100000;
				for(int i=0; i<hits.Length; i++)
				{
					if(z > hits[i].collider.gameObject.transform.position.z)
					{
						castObj = hits[i].collider.gameObject;
						z = castObj.transform.position.z;
					}
				}
			}
			
			if(castObj != null)
			{
				TouchObject touchObject = castObj.GetComponent<TouchObject>();
				
				// Hit objects without a TouchObject component are ignored.
				if(touchObject)
				{
					touchObject.touchDown(pointid);
					
					if(pointForTouchObject.ContainsKey(pointid))
					{
						pointForTouchObject[pointid].Add(touchObject);
					}
					else
					{
						pointForTouchObject.Add(pointid, new List<TouchObject>{touchObject});
					}
				}
			}
		}
		else
		{
			if(pointForTouchObject.ContainsKey(pointid))
			{
				List<TouchObject> objs = pointForTouchObject[pointid];
				// Iterating backwards lets RemoveAt(i) leave unvisited entries in place, and the
				// loop leaves the list empty. Each object's own collider is tested against the ray
				// stored while the button was still held.
				for(int i= objs.Count-1; i >= 0; i--)
				{
					RaycastHit hit;
					bool isCollider = objs[i].gameObject.collider.Raycast(touchPoints[pointid].ray,out hit, float.MaxValue);
					objs[i].touchUp(pointid, isCollider);
					objs.RemoveAt(i);
				}
			}
		}
	}
	
	public static Vector3 GetTouchPointPos(int pid)
	{
		return touchPoints[pid].position;
	}
}

/// <summary>
/// Per-point input state, read and written by both classes through UIEventControl.touchPoints.
/// </summary>
public class TouchPoint
{
	public bool touch;
	public bool lastTouch;
	
	public Vector3 position = new Vector3();
	
	public Ray ray;
	
	public bool iscollider;
}
