/*
 * Draws an FPS label at a screen position given as fractions of the screen size. The value is
 * refreshed about every 0.3 seconds from a single frame's time.
 */
using UnityEngine;

public class StatsInfo : MonoBehaviour {

	private Vector2 scrPos;
	//用于控制text的位置，Inspector可调整
	public Vector2 txtPosition = Vector2.zero;
	
	private float FPS;
	private float t;
	void Start()
	{
		// Computed once in Start, so a later screen size change leaves the label where it was.
		scrPos.x = Screen.width * txtPosition.x;
		scrPos.y = Screen.height * txtPosition.y;
	}
	
	void Update () {
		//每隔0.3秒，取当前帧间隔的倒数作为FPS（每秒帧率）
		t += Time.deltaTime;
		if (t > 0.3f)
		{
			FPS = 1 / Time.deltaTime;
			t = 0;
		}
	}
	
	//绘制FPS文本
	void OnGUI()
	{
		GUI.Label(new Rect(scrPos.x, scrPos.y, 1000, 1000), "FPS "+FPS.ToString());
	}
}
