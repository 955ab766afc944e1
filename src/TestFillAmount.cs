/*
 * Animates two images like a sand clock, filling imgup while draining imgdown. Two coroutines and
 * Update all change the same fill values, and imgup refilling to 1 resets both images.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TestFillAmount : MonoBehaviour {

	public Image imgup;
	public Image imgdown;

	private float durationadd = 0;
	private float durationsub = 0;

	private float cacheadd;

	private float cachesub;
	//sand clock  total time
	float totalTime=0;

	// Use this for initialization
	void Start () {

		// Caches the starting fills so Update can restore them once imgup is full.
		cacheadd = imgup.fillAmount;

		cachesub = imgdown.fillAmount;

		durationadd = imgup.fillAmount;
		durationsub = imgdown.fillAmount;

		StartCoroutine(StartTest());
		StartCoroutine(StartTest1());
	} 

	IEnumerator StartTest1(){
		// Every 0.1 s this steps by 0.01, for up to 10000 steps. Update's per-frame 0.001 steps
		// come on top of this.
		for (int i = 0; i < 10000; i++) {
			
				durationsub -= 0.01f;
				Debug.Log ("xzz == sub"+i);
				imgdown.fillAmount = durationsub;
				yield return new WaitForSeconds (0.1f);
		}
	}

	IEnumerator StartTest(){

		for (int i = 0; i < 10000; i++) {
			
				durationadd += 0.01f;
				Debug.Log ("xzz == add"+i);
				imgup.fillAmount = durationadd;
				yield return new WaitForSeconds (0.1f);
			
		}
	}


	// Update is called once per frame
	void Update () {

		totalTime += Time.deltaTime;
		// Once imgup reaches 1, both images and their running values return to the cached start.
		if (imgup.fillAmount < 1) {
				durationsub -= 0.001f;
				Debug.Log ("xzz == sub"+durationsub);
				imgdown.fillAmount = durationsub;

				durationadd += 0.001f;
				Debug.Log ("xzz == add"+durationadd);
				imgup.fillAmount = durationadd;
				totalTime = 0;
		} else {
			imgup.fillAmount = cacheadd;
			imgdown.fillAmount = cachesub;

			durationadd = cacheadd;
			durationsub = cachesub;
		}
	}
}
