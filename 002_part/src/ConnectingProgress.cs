/*
 * Turns a progress-bar object on or off and writes a float straight into its slider's value. These
 * methods keep no state of their own, so they can be called in any order.
 */
using UnityEngine;
using System.Collections;

public class ConnectingProgress : MonoBehaviour {

	public GameObject obj_progress_bar;
	public UISlider slider;

	void Start () {
		
	}

	void Update () {
	
	}

	public void ShowProgressBar()
	{
		obj_progress_bar.SetActive(true);
	}

	public void HideProgressBar()
	{
		obj_progress_bar.SetActive(false);
	}

	public void SetProgress(float _value)
	{
		slider.sliderValue = _value;
	}

	private IEnumerator _test_progress()
	{
		float progress = 0.0f;
		while(progress<1.0f){
			progress += 1.0f/3*Time.deltaTime;
			if(progress>1.0f){ progress=1.0f; }
			SetProgress(progress);
			yield return null;
		}
	}
}
