/*
 * Sets up the look of one grid tile from its type and rotation, loading sprites and animator
 * controllers from Resources. The starting rotation goes on this transform. Later rotations go on
 * rotateImg, and when each one finishes, TSGame.onRotationFinished is told the tile's column and
 * row.
 */
using UnityEngine;
using UnityEngine.UI;
public class TSRotatingSquare : MonoBehaviour {
	public Image blinkImg;
	public Image rotateImg;
	public Image drawLineImg;


	public Image ledImg;
	public Animator ledAnimator;


	public Animator pipeAnimator;

	int _iColumn;
	int _iRow;
	int _iRotation;
	int _iType;

	public TSRotatingSquare ()
	{

	}

	public void InitData (int iColumn, int iRow, int iType, int iRotation)
	{
		_iColumn = iColumn;
		_iRow = iRow;
		_iRotation = iRotation;
		_iType = iType;
		Sprite[] aPipeSprite;
		string oRuntimeAnimName = string.Empty;
		RuntimeAnimatorController oRuntimeAnim = null;

		// Start and end tiles both show the LED image, with the battery for start and "led_0" for
		// end. Afterwards the type is set to SQUARE_END, so both kinds load the pipe sprites and
		// pipe animator that belong to the end type.
		if (_iType == Settings.SQUARE_START || _iType == Settings.SQUARE_END) {
			ledImg.gameObject.SetActive (true);
			if (_iType == Settings.SQUARE_START) {
				aPipeSprite = Resources.LoadAll<Sprite> ("battery");
				ledImg.sprite = aPipeSprite [0];
				oRuntimeAnimName = "Battery";
				oRuntimeAnim = (RuntimeAnimatorController)Resources.Load (oRuntimeAnimName);
				ledAnimator.runtimeAnimatorController = oRuntimeAnim;
			} else {
				int iRand = 0;
				aPipeSprite = Resources.LoadAll<Sprite> ("led_" + iRand.ToString());
				ledImg.sprite = aPipeSprite [0];
				oRuntimeAnimName = "Led_Controller_" + iRand.ToString ();
				oRuntimeAnim = (RuntimeAnimatorController)Resources.Load (oRuntimeAnimName);
				ledAnimator.runtimeAnimatorController = oRuntimeAnim;
				ledAnimator.SetInteger ("status", 0);
			}
			_iType = Settings.SQUARE_END;
		}
		// In the loaded sheet, index 0 is used by the rotating image and the line image, and index
		// 1 by the blink image. The blink image starts grey and fully transparent.
		aPipeSprite = Resources.LoadAll<Sprite> ("pipe" + _iType.ToString());
		rotateImg.sprite = aPipeSprite [0];
		blinkImg.sprite = aPipeSprite [1];
		Color c = Color.gray;
		c.a = 0f;
		blinkImg.color = c;
		drawLineImg.sprite = aPipeSprite [0]; 
		string oPipeRuntimeAnimName = "Pipe_" + _iType.ToString ();
		RuntimeAnimatorController oPipeRuntimeAnim = (RuntimeAnimatorController)Resources.Load (oPipeRuntimeAnimName);
		pipeAnimator.runtimeAnimatorController = oPipeRuntimeAnim;
		pipeAnimator.SetInteger ("status", 0);
		Vector3 v=transform.localEulerAngles;
		v.z = _iRotation;
		transform.localEulerAngles=v;
	}

	public void SetRotation (int iAngle)
	{
		Vector3 v=transform.localEulerAngles;
		v.z = iAngle;
		transform.localEulerAngles=v;
	}

	/// <summary>
	/// Only rotateImg turns here, not this transform. Without animation, TSGame is notified at
	/// once. With animation, a 0.1-second easeOutBack tween calls RotateEnd on rotateImg's
	/// GameObject when it completes.
	/// </summary>
	public void InitRotation (int iRotationAngle,bool playAni)
	{
		Vector3 v=transform.localEulerAngles;
		v.z = iRotationAngle;
		if (!playAni) {
			rotateImg.transform.localEulerAngles = v;
			TSGame.Instance.onRotationFinished (_iColumn, _iRow);
		} else {
			iTween.RotateTo (rotateImg.gameObject, iTween.Hash ("rotation", v, "time", 0.1f, "easeType", iTween.EaseType.easeOutBack, "oncomplete", "RotateEnd","oncompletetarget",rotateImg.gameObject,"oncompleteparams",rotateImg.gameObject));
		}

	}

	void RotateEnd(GameObject targetObj)
	{
		TSGame.Instance.onRotationFinished (_iColumn, _iRow);
	}

	public void StopRotation ()
	{
		
		// When the z angle is at or below -360 it is reset to 0. TSGame.startCheck then runs in
		// every case.
		if (transform.localEulerAngles.z <= -360f) {
			Vector3 v=transform.localEulerAngles;
			v.z = 0f;
			transform.localEulerAngles=v;
		}
		TSGame.Instance.startCheck ();


	}

	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
