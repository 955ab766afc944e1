using UnityEngine;

public class MoveIn : MonoBehaviour
{
    bool firstRun = true;
    public Vector3 startPos;
    public Vector3 endPos;
    public GameObject startObj;
    public GameObject endObj;

    void OnDisable() {
        iTween.MoveTo(gameObject, endObj.transform.position, 0.2f);   
    }

	// Use this for initialization
    void Start () {
        // Snaps to endObj, then slides to startObj in 0.2 s; OnDisable slides back toward endObj.
        this.gameObject.transform.position = endObj.transform.position;
        iTween.MoveTo(gameObject, startObj.transform.position, 0.2f);
        firstRun = !firstRun;
    }


    // Update is called once per frame
    void Update () {
	
	}
}
