using UnityEngine;

public class LoadingText : MonoBehaviour {
	
	public Transform followTf;
	
	// Update is called once per frame
	void Update () {
		transform.localPosition = new Vector3(followTf.localScale.x * 8.8f, -0.15f, 0f);
		string printContent = (followTf.localScale.x * 99f).ToString("f1") + "%";
		transform.GetComponent<TextMesh>().text = printContent;		//text内容赋值
	}
}
