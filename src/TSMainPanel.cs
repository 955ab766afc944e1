using UnityEngine;
using UnityEngine.UI;

public class TSMainPanel : MonoBehaviour {

	public Button playBtn;

	/// <summary>
	/// Shrinks the play button to zero over one second whenever this panel is disabled.
	/// </summary>
	void OnDisable()
	{
		iTween.ScaleTo (playBtn.gameObject,Vector3.zero,1);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
