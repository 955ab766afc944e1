using UnityEngine;

public class MoveIn : MonoBehaviour
{
    bool firstRun = true;
    public Vector3 startPos;
    public Vector3 endPos;
    public GameObject startObj;
    public GameObject endObj;

    void OnDisable() {
        // No tween runs while hidden: the object goes back to endObj at once, for the next slide-in.
        this.gameObject.transform.position = endObj.transform.position;
    }

    // Each later showing slides in again from endObj, as Start does the first time.
    void OnEnable() {
        if (!firstRun)
            iTween.MoveTo(gameObject, startObj.transform.position, 0.2f);
    }

	// Use this for initialization
    void Start () {
        // Snaps to endObj, then slides to startObj in 0.2 s.
        this.gameObject.transform.position = endObj.transform.position;
        iTween.MoveTo(gameObject, startObj.transform.position, 0.2f);
        firstRun = !firstRun;
    }


    // Update is called once per frame
    void Update () {
	
	}
}
