/*
 * A horizontal drag list that moves child 0, the content holder. While one finger is down, Update
 * calls DragEvent so the content follows the finger, with resistance past its ends. With no finger
 * down, ListToHome applies slowing inertia and then eases the content back between
 * localPositionRangeB (left limit) and localPositionRangeA (right limit). CreatDraglist and
 * CreatDraglist2 build the cells and set those limits, and RegistTouchObject must run afterwards
 * so the touch count comes from this object's TouchObject. Taps on cells are passed through
 * sendEventMessage.
 */
using UnityEngine;
using System.Collections.Generic;

public class ListViewHandle : MonoBehaviour
{
	public delegate void SendEventMessage(int pid, GameObject obj, bool activeEvent);		//定义调用的发送事件代理
	public SendEventMessage sendEventMessage;			//发送事件实例
	public Object listCellPrefab;
	public Object commodityListCellPrefab;
	public int cellsCount;
	public int cellsNumOnePage; 
	private Vector2 localPositionRangeA;
	private Vector2 localPositionRangeB;
	private Vector3 originalLocalPosition;
	private Vector3 touchDownPosition;
	private Vector3 offset;
	private Vector3 lastPosition = new Vector3();
	private Vector3 beginPosition = new Vector3();
	private Vector3 endPosition = new Vector3();
	private Vector3 speed = new Vector3();
	private Vector3 maxSpeed = new Vector3(45f, 45f);
	private Vector3 defaultSpeed = new Vector3(40, 40);
	private Vector3 defaultSpeed2 = new Vector3();
	private bool homeIng = false;
	
	private float moveTime;
	private float moveIngTime;
	/// <summary>
	/// Speed is multiplied by this each inertia frame, together with speedFactor2, so the list
	/// slows down on its own.
	/// </summary>
	private float accle = 0.97f;
	private float forceFactor = 1.0f;
	private float speedFactor2 = 1.0f;
	private float speedFactor = 150f;
	private float touchOffDis = 0f;

	private TouchObject tho = new TouchObject(); 
	public static bool canDrag = true;
	public static bool canClick = true;
	
	void Update () {
		if(canDrag && tho.touchId.Count == 1){
			DragEvent();
		}else if(tho.touchId.Count == 0){
			ListToHome();
		}
	}

	public void RegistTouchObject() {
		tho = GetComponent <TouchObject>();
	}
	
	/// <summary>
	/// Reacts only when the touched object is the list itself. touchOffDis is finger x minus
	/// content x, so finger x minus touchOffDis later gives where the content would be. Resetting
	/// moveIngTime lets a later snap-back start from the beginning.
	/// </summary>
	public void touchDown(int pid, GameObject obj){
		if(!canClick) { return; }									//在AR界面时不可操作
		if(obj.name.Equals(name)){
			touchDownPosition = UIEventControl.GetTouchPointPos(0);
			originalLocalPosition = transform.GetChild(0).localPosition;
			lastPosition = UIEventControl.GetTouchPointPos(0);
			touchOffDis = UIEventControl.GetTouchPointPos(0).x - transform.GetChild(0).localPosition.x;
			homeIng = false;
			moveIngTime = 0.0f;
		}
	}
	
	public void touchUp(int pid, GameObject obj, bool activeEvent){
		if(!canClick) { return; }									//在AR界面时不可操作
		// When the last finger lifts, the fling speed is limited to ±45 before inertia uses it.
		if(tho.touchId.Count == 0 && Mathf.Abs(speed.x) > maxSpeed.x){
			speed.x = speed.x > 0 ? maxSpeed.x : maxSpeed.x * -1;
		}
		if(activeEvent && sendEventMessage != null) {				//当滚动条单元完成激活操作具有触碰事件时启动调用代理
			sendEventMessage(pid, obj, activeEvent);
		}
	}

	/// <summary>
	/// Inertia phase: each frame speed is scaled by 0.97 times speedFactor2. Inside the limits that
	/// is 0.97, so 40 becomes 38.8; past a limit it is 0.388, and with no more cells than fit on
	/// one page it is 0.34. Once speed drops to 0.0009 or below, homing begins toward the nearer
	/// limit, or toward A whenever a short list is not exactly there.
	/// </summary>
	private void ListToHome () {
		if(!homeIng){
			if(Mathf.Abs(speed.x) > 0.0009f){
				if(cellsCount > cellsNumOnePage){
					if(transform.GetChild(0).localPosition.x > localPositionRangeA.x){
						speedFactor2 = 0.4f;
                    }
                    else if(transform.GetChild(0).localPosition.x < localPositionRangeB.x){
						speedFactor2 = 0.4f;
					}else{
						speedFactor2 = 1.0f;
					}
				}else{
					speedFactor2 = 0.35f;
				}
				transform.GetChild(0).localPosition += (speed = speed * (accle * speedFactor2)) * Time.deltaTime * speedFactor;
			}else{
				if(cellsCount > cellsNumOnePage){
					if(transform.GetChild(0).localPosition.x > localPositionRangeA.x){
						homeIng = true; 
						beginPosition = transform.GetChild(0).localPosition;
						endPosition = new Vector3(localPositionRangeA.x, 0f, 0.2f) - beginPosition;
					}else if(transform.GetChild(0).localPosition.x < localPositionRangeB.x) {
						homeIng = true;
						beginPosition = transform.GetChild(0).localPosition;
						endPosition = new Vector3(localPositionRangeB.x, 0f, 0.2f) - beginPosition;
					}	
				}else if(Mathf.Abs(transform.GetChild(0).localPosition.x - localPositionRangeA.x) > 0.0f){
					homeIng = true; 
					beginPosition = transform.GetChild(0).localPosition;
					endPosition = new Vector3(localPositionRangeA.x, 0f, 0.2f) - beginPosition;
				}
			}
		}else if(homeIng) {
			// Homing speed is the faster of the release speed and 40. For example, a distance of 8
			// at speed 40 gives moveTime 0.2 s.
			if(defaultSpeed2.x > defaultSpeed.x){
				moveTime = Mathf.Abs(endPosition.x) / defaultSpeed2.x;
			}else{
				moveTime = Mathf.Abs(endPosition.x) / defaultSpeed.x;
			}
			moveIngTime += Time.deltaTime * (1 / moveTime);
            // Progress is squared, so the move starts slowly and speeds up; once progress passes 1
            // the content snaps exactly to the limit.
            transform.GetChild(0).localPosition = beginPosition + endPosition * moveIngTime * moveIngTime;
			if(moveIngTime > 1f){
				transform.GetChild(0).localPosition = beginPosition + endPosition;
				homeIng = false;
			}
		}
	}
	
	private void DragEvent () {
		// Speed is the finger's movement since the last frame, limited to the x axis and to ±45.
		// Times speedFactor, it also becomes the homing speed.
		speed = (UIEventControl.GetTouchPointPos(0) - lastPosition) * Time.deltaTime * 10f;
		speed.y = 0.0f; 
		speed.z = 0.0f;
		if(Mathf.Abs(speed.x) > maxSpeed.x){
			speed.x = speed.x > 0 ? maxSpeed.x : maxSpeed.x * -1;
		}
		defaultSpeed2.x = Mathf.Abs(speed.x * speedFactor);
		if(cellsCount > cellsNumOnePage){
			// Past a limit by d, forceFactor is d/40 clamped to 0 to 1. For example, 20 past A
			// gives 0.5, so the content moves only half the finger's travel. A short list always
			// uses 0.5.
			if(UIEventControl.GetTouchPointPos(0).x - touchOffDis > localPositionRangeA.x){
				forceFactor = Mathf.Abs(UIEventControl.GetTouchPointPos(0).x - touchOffDis - localPositionRangeA.x)/40;
				forceFactor = Mathf.Clamp(forceFactor, 0f, 1f);
			}else if(UIEventControl.GetTouchPointPos(0).x - touchOffDis < localPositionRangeB.x){
				forceFactor = Mathf.Abs(UIEventControl.GetTouchPointPos(0).x - touchOffDis - localPositionRangeB.x)/40;
				forceFactor = Mathf.Clamp(forceFactor, 0f, 1f);
			}else{
				forceFactor = 0.0f;
			}
		}else{
			forceFactor = 0.5f;
		}
		offset = new Vector3((UIEventControl.GetTouchPointPos(0) - touchDownPosition).x, 0.0f, 0.0f);
		transform.GetChild(0).localPosition = originalLocalPosition + offset * (1 - forceFactor);
		lastPosition = UIEventControl.GetTouchPointPos(0);
	}
	
	/// <summary>
	/// Two cells per page, laid out in one row. On a wide screen with 5 orders, spacing is 9+0.5, A
	/// is -4.7 and B is -9.5*3-5 = -33.5. With no orders no cells are created, and B lies to the
	/// right of A.
	/// </summary>
	public void CreatDraglist (List<Order> orders, Vector2 listCellSize) {
		cellsNumOnePage = 2;										//每屏显示的滚动条单元个数值 = 2
		cellsCount = orders.Count;
		GameObject[] _tmpObj = new GameObject[cellsCount];
		
		for(int i = 0; i < cellsCount; i++){						//相册名的滚动条单元预制件创建并存储到集合中
			GameObject _tmp = Instantiate(listCellPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			_tmp.transform.parent = gameObject.transform.GetChild(0);
			_tmp.name = "AlbumCard" + i;
			_tmp.GetComponent<AlbumCard>().InitInfo(orders[i]);		//将相册的名字、编号、截止时间通过初始化方法传给物体
			_tmpObj[i] = _tmp;
		}

		if(DeviceInfo.isWideScreen){
			ArrayGameObjects(_tmpObj, Vector3.zero, listCellSize.x + 0.5f, listCellSize.y, 100);//滚动条单元对象间隔：x像素 y像素
			localPositionRangeA = new Vector3(-4.7f, 0f, 0.2f);
			localPositionRangeB = new Vector3(-9.5f * (_tmpObj.Length - cellsNumOnePage) - 5.0f, 0f, 0.2f);
		}else{
			ArrayGameObjects(_tmpObj, Vector3.zero, listCellSize.x, listCellSize.y, 100);
			localPositionRangeA = new Vector3(-4.5f, 0f, 0.2f);										
			localPositionRangeB = new Vector3(-9 * (_tmpObj.Length - cellsNumOnePage) - 4.5f, 0f, 0.2f);
		}
	}
	
	/// <summary>
	/// Four cells per page, read from ARGlobleManager.m_dic[markNumber], which throws if the mark
	/// is missing. Each image path is commoditysDataPath/code/code.jpg. Cells are 11 apart at y
	/// 0.66, and B is -11*(n-4)-13.
	/// </summary>
	public void CreatDraglist2(string markNumber) {
		cellsNumOnePage = 4;										//每屏显示的滚动条单元个数值 = 4
		cellsCount = ARGlobleManager.m_dic[markNumber].ProductName.Length;
		GameObject[] _tmpObj = new GameObject[cellsCount];
		
		for(int i = 0; i < cellsCount; i++){						//商品预览图和名的滚动条单元预制件创建并存储到集合中
			GameObject _tmp = Instantiate(commodityListCellPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			_tmp.transform.parent = gameObject.transform.GetChild(0);
			_tmp.transform.localScale = new Vector3(3f, 3f, 1f);
			_tmp.name = "c" + i.ToString();
			string _code = ARGlobleManager.m_dic[markNumber].ProductNumber[i];
			string _photoPath = GlobleMessage.commoditysDataPath + _code + "/" + _code + ".jpg";
			string _name = ARGlobleManager.m_dic[markNumber].ProductName[i];
			_tmp.GetComponent<SceneListCells>().InitInfo(_photoPath, _name);
			_tmpObj[i] = _tmp;
		}
		
		ArrayGameObjects(_tmpObj, new Vector3(0f, 0.66f, 0f), 11, 100, 100);
		localPositionRangeA = new Vector3(-20f, 0f, 0.2f);											//主备滚动条单元对象相反坐标
		localPositionRangeB = new Vector3(-11 * (cellsCount - cellsNumOnePage) - 13, 0f, 0.2f);
	}
	
	/// <summary>
	/// Places objects row by row: index i goes to column i mod maxCountOneLine and row i /
	/// maxCountOneLine. For example, i=103 with 100 per row lands in column 3, row 1, one
	/// distanceVertical lower.
	/// </summary>
	private void ArrayGameObjects(GameObject[] objs, Vector3 firstObjPos, float distanceHorizontal, float distanceVertical, int maxCountOneLine){
		for(int i = 0; i < objs.Length; i++){
			int lineNum = i / maxCountOneLine;
			objs[i].transform.localPosition = new Vector3(firstObjPos.x + distanceHorizontal * (i - lineNum * maxCountOneLine), firstObjPos.y - distanceVertical * lineNum, firstObjPos.z);
		}
	}
}
