/*
 * Recording indicator. Setting IsRecording to true finds the light and time children and starts
 * two coroutines: one shows elapsed mm:ss every frame, and the other blinks the light every half
 * second. Setting it to false destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RecordVideoMark : MonoBehaviour {

	private bool isRecording;
	public bool IsRecording {
		get { return isRecording; }
		set {
			isRecording = value;
			if (gameObject != null) {
				if (isRecording) {
					Init ();
				} else {
					Destroy (gameObject);
				}
			}
		}
	}

	private GameObject lightMark;
	private TextMesh timeText;
	private void Init() {
		lightMark = transform.FindChild ("light").gameObject;
		timeText = transform.FindChild ("time").GetComponent<TextMesh>();
		StartCoroutine (RunTime());
		StartCoroutine (FlashMark());
	}

	IEnumerator RunTime() {
		float elapsed = 0;
		int minute = 0;
		int second = 0;
		while (true) {
			elapsed += Time.deltaTime;
			// For example, 125.7 seconds truncates to 125, which shows as 02:05.
			second = (int)elapsed % 60;
			minute = (int)elapsed / 60;
			timeText.text = minute.ToString("D2")+":"+second.ToString("D2");
			yield return new WaitForEndOfFrame();
		}
	}

	IEnumerator FlashMark() {
		while (true) {
			if(!IsRecording) yield break;
			lightMark.SetActive(!lightMark.activeSelf);
			yield return new WaitForSeconds (0.5f);
		}
	}
}
