/*
 * Animates the difficulty menu and turns a choice into navigation. Awake records where the heading
 * and the four mode buttons were placed, then parks the heading 800 units higher and the buttons
 * at btnsStartPoint, with the back button shrunk. AppearIn brings them back in order. MoveOut
 * plays the click and runs AppearOut, which sends them away and then opens the level select or the
 * main menu, depending on param.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UITSMenuModePanel : MonoBehaviour {

    public GameObject selectText;
    public GameObject easyBtn;
    public GameObject backBtn;
    public GameObject mediumBtn;
    public GameObject hardBtn;
    public GameObject extremeBtn;
    private List<GameObject> btns;
	private List<Vector3> btnsPos;
	private Vector3 selectTextStartPos;
	public GameObject btnsStartPoint;
	private bool isFirst = true;

	void OnEnable(){
		// As in the main panel, Start runs the first AppearIn and OnEnable handles later
		// activations.
		if(!isFirst)
		{
			StartCoroutine(AppearIn());
		}
	}

	IEnumerator AppearIn(){
        iTween.MoveTo(selectText, iTween.Hash("easeType", iTween.EaseType.easeInExpo, "isLocal", true, "position", selectTextStartPos, "time", 0.4f));        
        yield return new WaitForSeconds(0.2f);
		iTween.ScaleTo(backBtn, Vector3.one, 0.2f);
		yield return new WaitForSeconds(0.2f);
		// Mode buttons slide home 0.1 seconds apart in list order: easy, medium, hard, extreme.
		for (int i = 0; i < btns.Count; i++) {
            iTween.MoveTo(btns[i], btnsPos[i], 0.2f);
			iTween.MoveTo(btns[i], iTween.Hash("easeType", iTween.EaseType.easeInExpo, "isLocal", true, "position", btnsPos[i], "time", 0.2f));
			yield return new WaitForSeconds(0.1f);
		}
	}

	IEnumerator AppearOut(string param){
        yield return new WaitForSeconds(0.1f);
        iTween.MoveTo(selectText, iTween.Hash("easeType", iTween.EaseType.easeOutExpo, "isLocal", true, "position", new Vector3(selectTextStartPos.x, selectTextStartPos.y + 800, selectTextStartPos.z), "time", 0.4f));
        yield return new WaitForSeconds(0.2f);
        iTween.ScaleTo(backBtn, Vector3.zero, 0.2f);
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < btns.Count; i++) {			
			iTween.MoveTo(btns[i], iTween.Hash("easeType", iTween.EaseType.easeOutExpo, "isLocal", true, "position", btnsStartPoint.transform.localPosition, "time", 0.2f));
		}
        yield return new WaitForSeconds(0.3f);
        StopAllCoroutines();
		// Snapping after the wait places each button at the start point even if its tween has not
		// finished.
		for (int i = 0; i < btns.Count; i++) {
			btns[i].transform.localPosition = btnsStartPoint.transform.localPosition;
		}
		// param is parsed only after about 0.8 seconds of animation. -1 returns to the main menu
		// and ends the coroutine. Any other integer goes to GotoLevelSelect as the mode. Text that
		// is not an integer makes int.Parse throw after the buttons have already left.
		int iMode = int.Parse(param);
		if(iMode == -1)
		{
			TSMain.Instance.GotoMenu();
			yield break;
		}
		TSMain.Instance.GotoLevelSelect(iMode);
	}

	void InitPos()
	{
		btns = new List<GameObject>();

        selectTextStartPos = selectText.transform.localPosition;
        selectText.transform.localPosition = new Vector3(selectTextStartPos.x, selectTextStartPos.y + 800, selectTextStartPos.z);
        btns.Add(easyBtn);
        btns.Add(mediumBtn);
        btns.Add(hardBtn);
        btns.Add(extremeBtn);

        btnsPos = new List<Vector3>();
		// Home positions are read before the buttons are moved, and AppearIn depends on them.
		for (int i = 0; i < btns.Count; i++) {
			btnsPos.Add(btns[i].transform.localPosition);
			btns[i].transform.localPosition = btnsStartPoint.transform.localPosition;
		}
        backBtn.transform.localScale = Vector3.zero;
    }

	void LogoMoveOver(){
	}

	public void MoveOut(string param){
		TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.CLICK);
		StartCoroutine("AppearOut", param);		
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
