/*
 * Animates the main menu. Awake records where the logo and seven side buttons were placed, then
 * parks the logo 800 units higher and the buttons at btnsStartPoint, with the play button at zero
 * scale. AppearIn slides the logo in, grows the play button, slides the buttons home in list order
 * and then calls SocialLogin. AppearOut sends everything away and opens the mode menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UITSMainPanel : MonoBehaviour {

    public GameObject logo;
    public GameObject playBtn;
    public GameObject soundTogggleBtn;
    public GameObject rateBtn;
    public GameObject leardboardBtn;
    public GameObject storeBtn;
    public GameObject shareBtn;
    public GameObject moreBtn;
    public GameObject themeBtn;
    public GameObject languageBtn;
    private List<GameObject> btns;
	private List<Vector3> btnsPos;
	private Vector3 logoStartPos;
	public GameObject btnsStartPoint;
	private bool isFirst = true;

	void OnEnable(){
		// Unity calls OnEnable before Start, so on the first activation isFirst is still true and
		// only Start runs AppearIn. Later re-enables run it from here, once per activation.
		if(!isFirst)
		{
			StartCoroutine(AppearIn());
		}
	}

	IEnumerator AppearIn(){
		yield return new WaitForSeconds(0.5f);
		iTween.MoveTo(logo, iTween.Hash("easeType", iTween.EaseType.easeInExpo, "isLocal", true, "position", logoStartPos, "time", 0.4f, "oncompletetarget", gameObject, "oncomplete", "LogoMoveOver"));
        yield return new WaitForSeconds(0.2f);
        iTween.ScaleTo(playBtn, Vector3.one, 0.2f);
        yield return new WaitForSeconds(0.2f);
		// Buttons return 0.1 seconds apart. With seven buttons, SocialLogin is called about 1.6
		// seconds after AppearIn starts (0.5 + 0.2 + 0.2 + 0.7).
		for (int i = 0; i < btns.Count; i++) {
			iTween.MoveTo(btns[i], iTween.Hash("easeType", iTween.EaseType.easeInExpo, "isLocal", true, "position", btnsPos[i], "time", 0.2f));
			yield return new WaitForSeconds(0.1f);
		}
		NorvaZoUtils.Instance.SocialLogin();
	}

	IEnumerator AppearOut(){
		yield return new WaitForSeconds(0.1f);
		// Animator status is set to 1 here, and LogoMoveOver sets it back to 0 once the logo has
		// landed in AppearIn.
		logo.GetComponent<Animator>().SetInteger("status", 1);
		iTween.MoveTo(logo, iTween.Hash("easeType", iTween.EaseType.easeOutExpo, "isLocal", true, "position", new Vector3(logoStartPos.x, logoStartPos.y + 800, logoStartPos.z), "time", 0.4f));
        yield return new WaitForSeconds(0.2f);
        iTween.ScaleTo(playBtn, Vector3.zero, 0.2f);
        yield return new WaitForSeconds(0.2f);
		for (int i = 0; i < btns.Count; i++) {			
			Vector3 tempVec = btns[i].transform.localPosition;
			tempVec.y -= 800;
			iTween.MoveTo(btns[i], iTween.Hash("easeType", iTween.EaseType.easeOutExpo, "isLocal", true, "position", tempVec, "time", 0.2f));
		}
        yield return new WaitForSeconds(0.3f);
        StopAllCoroutines();
		// Buttons drop 800 units from where they stand, then snap to btnsStartPoint so the next
		// AppearIn moves them from the same place as the first.
		for (int i = 0; i < btns.Count; i++) {
			btns[i].transform.localPosition = btnsStartPoint.transform.localPosition;
		}
		TSMain.Instance.GotoMenuMode();
	}

	void InitPos()
	{
		btns = new List<GameObject>();
		logoStartPos = logo.transform.localPosition;
		logo.transform.localPosition = new Vector3(logoStartPos.x, logoStartPos.y + 800, logoStartPos.z);

		// List order is the order in which the buttons slide in, and btnsPos keeps each button's
		// home position at the same index.
		btns.Add(languageBtn);
		btns.Add(rateBtn);
		btns.Add(leardboardBtn);
        btns.Add(themeBtn);
        btns.Add(moreBtn);
        btns.Add(storeBtn);
        btns.Add(soundTogggleBtn);		

        btnsPos = new List<Vector3>();
		for (int i = 0; i < btns.Count; i++) {
			btnsPos.Add(btns[i].transform.localPosition);
			btns[i].transform.localPosition = btnsStartPoint.transform.localPosition;
		}
        playBtn.transform.localScale = Vector3.zero;
    }

	void LogoMoveOver(){
		logo.GetComponent<Animator>().SetInteger("status", 0);
	}

	public void MoveOut(){
		TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.CLICK);		
		StartCoroutine(AppearOut());
	}

    void Awake()
    {
        InitPos();

    }
	
	// Use this for initialization
	void Start () {
		StartCoroutine(AppearIn());
		isFirst = false;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

}
