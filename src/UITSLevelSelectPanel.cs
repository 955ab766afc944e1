/*
 * Animates the level-select screen in and out. Awake records where the heading and the scroll view
 * were placed, then parks the heading 800 units higher, puts the scroll view at btnsStartPoint and
 * shrinks the back button. AppearIn brings these back 0.2 seconds apart and then grows the grid's
 * items. AppearOut reverses this before switching to the mode menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UITSLevelSelectPanel : MonoBehaviour {

    public GameObject selectText;
    public GameObject backBtn;
    public GameObject scrollRect;
    public GameObject grid;
	private List<Vector3> btnsPos;
	private Vector3 selectTextStartPos;
	private Vector3 scrollviewStartPos;
	public GameObject btnsStartPoint;
	private bool isFirst = true;

	void OnEnable(){
		StartCoroutine(AppearIn());
        // Runs on every enable, including the first, together with a refresh of the theme display.
        TSUIController.Instance.UpdateThemeDisplay();
	}

	IEnumerator AppearIn(){
        iTween.MoveTo(selectText, iTween.Hash("easeType", iTween.EaseType.easeInExpo, "isLocal", true, "position", selectTextStartPos, "time", 0.4f));
        yield return new WaitForSeconds(0.2f);
		iTween.ScaleTo(backBtn, Vector3.one, 0.2f);
		yield return new WaitForSeconds(0.2f);

        iTween.MoveTo(scrollRect, iTween.Hash("easeType", iTween.EaseType.easeInExpo, "isLocal", true, "position", scrollviewStartPos, "time", 0.2f));
		yield return new WaitForSeconds(0.2f);
        // GetComponentsInChildren includes grid's own Transform, so grid is scaled too. Items grow
        // one per frame, each over 0.2 seconds.
        foreach (Transform child in grid.GetComponentsInChildren<Transform>())
        {
            iTween.ScaleTo(child.gameObject, Vector3.one, 0.2f);
			yield return 1;
        }        
	}

	IEnumerator AppearOut(string param){
        yield return new WaitForSeconds(0.1f);
        iTween.MoveTo(selectText, iTween.Hash("easeType", iTween.EaseType.easeOutExpo, "isLocal", true, "position", new Vector3(selectTextStartPos.x, selectTextStartPos.y + 800, selectTextStartPos.z), "time", 0.4f));
        yield return new WaitForSeconds(0.2f);
        iTween.ScaleTo(backBtn, Vector3.zero, 0.2f);
        // All items shrink at once here, unlike the per-frame stagger on the way in. They stay at
        // zero scale until the next AppearIn grows them.
        foreach (Transform child in grid.GetComponentsInChildren<Transform>())
        {
            iTween.ScaleTo(child.gameObject, Vector3.zero, 0.2f);            
        }        
        yield return new WaitForSeconds(0.2f);        
        iTween.MoveTo(scrollRect, iTween.Hash("easeType", iTween.EaseType.easeOutExpo, "isLocal", true, "position", btnsStartPoint.transform.localPosition, "time", 0.2f));
		yield return new WaitForSeconds(0.3f);
        // Snaps the scroll view to the start point in case the 0.2 second move has not landed, so
        // the next AppearIn begins from there.
        scrollRect.transform.localPosition = btnsStartPoint.transform.localPosition;
		StopAllCoroutines();
		TSMain.Instance.GotoMenuMode();
	}

	void InitPos()
	{
        selectTextStartPos = selectText.transform.localPosition;
        selectText.transform.localPosition = new Vector3(selectTextStartPos.x, selectTextStartPos.y + 800, selectTextStartPos.z);
        scrollviewStartPos = scrollRect.transform.localPosition;
        scrollRect.transform.localPosition = btnsStartPoint.transform.localPosition;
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
		isFirst = false;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

}
