/*
 * Slides the end panel's bg between its edited position and btnsStartPoint. Awake records the
 * edited spot and parks bg at the start point. Enabling the panel slides bg back in after one
 * frame, and MoveOut slides it away again before acting on the chosen button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UITSEndPanel : MonoBehaviour {

	public Image bg;
    public Text endText;

    public Button homeBtn;

    public Button restartBtn;

    private Vector3 bgStartPos;

    public GameObject btnsStartPoint;

    private bool isFirst = true;

	void OnEnable(){
		StartCoroutine(AppearIn());
	}

	IEnumerator AppearIn(){		
        gameObject.GetComponent<Image>().enabled = true;
		yield return 1;
        iTween.MoveTo(bg.gameObject, iTween.Hash("easeType", iTween.EaseType.easeInExpo, "isLocal", true, "position", bgStartPos, "time", 0.4f));

	}

	void AppearOutOver(){
		
	}

	IEnumerator AppearOut(string param){
        iTween.MoveTo(bg.gameObject, iTween.Hash("easeType", iTween.EaseType.easeOutExpo, "isLocal", true, "position", btnsStartPoint.transform.localPosition, "time", 0.2f,
            "oncompletetarget", gameObject, "oncomplete", "AppearOutOver"
        ));
        yield return new WaitForSeconds(0.2f);
		// The lines below still run after StopAllCoroutines, since no yield follows. param -1
		// returns to the menu, and any other integer restarts the game.
		StopAllCoroutines();
		int status = int.Parse(param);
		if(status == -1)
		{
			TSMain.Instance.GotoMenu();
		}
		else
		{
			TSGame.Instance.restart();
		}

		gameObject.GetComponent<Image>().enabled = false;
		TSUIController.Instance.HideEnd();
	}

    void InitPos()
    {
        // bgStartPos must be recorded before bg is moved, because AppearIn slides back to it.
        bgStartPos = bg.transform.localPosition;
        bg.transform.localPosition = btnsStartPoint.transform.localPosition;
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
		isFirst = false;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

}
