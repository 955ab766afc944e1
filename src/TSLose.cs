using UnityEngine;

public class TSLose : MonoBehaviour {

	#region Member Declaration

	// Variable List
	private int _iMode;

	// Instances
	public static TSLose s_instance = null;

	#endregion

	#region Properties

	/// <summary>
	/// Lazily finds the scene instance on first access; returns null when no TSLose exists in the
	/// loaded scene.
	/// </summary>
	public static TSLose Instance
	{
		get
		{
			if (s_instance == null) 
			{
				s_instance = FindObjectOfType<TSLose> ();
			}
			
			return s_instance;
		}
	}
	
	#endregion

	#region Lifecycles

	public void InitData (int iMode)
	{
		_iMode = iMode;
	}

	/// <summary>
	/// The end panel is hidden before changing screens so it never stays over the menu or the
	/// restarted game.
	/// </summary>
	public void OnHomeBtnClick ()
	{
		TSUIController.Instance.HideEnd ();
		TSMain.Instance.GotoMenu ();
	}

	public void OnRestartBtnClick ()
	{
		TSUIController.Instance.HideEnd ();
		TSGame.Instance.restart ();
	}

	/// <summary>
	/// The get-time confirm dialog is shown with an empty message.
	/// </summary>
	public void OnMoreTimeBtnClick ()
	{
		TSUIController.Instance.ShowConfirm (Settings.CONFIRM_TYPE_GETTIME, string.Empty);
	}

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	#endregion
}
