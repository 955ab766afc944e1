/*
 * Fills in the difficulty menu and sends the chosen mode on to level selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class TSMenuMode : MonoBehaviour {

	#region Member declaration

	public Button easyBtn;
	public Button mediumBtn;
	public Button backBtn;
	public Button hardBtn;
	public Button extremeBtn;

	public Text selectLevelText;
	public Text easyBtnText;
	public Text mediumBtnText;
	public Text hardBtnText;
	public Text extremeBtnText;

	#endregion

	#region Lifecycles

	/// <summary>
	/// Each label shows the levels cleared over the total levels for that mode. For example, a last
	/// level of 3 in a mode with 20 levels shows "2/20".
	/// </summary>
	void OnEnable ()
	{
		int iEasy = TSMain.Instance.s_aLastLevel [Settings.MODE_EASY]-1;
		int iMedium = TSMain.Instance.s_aLastLevel [Settings.MODE_MEDIUM]-1;
		int iHard = TSMain.Instance.s_aLastLevel [Settings.MODE_HARD]-1;
		int iExtreme = TSMain.Instance.s_aLastLevel [Settings.MODE_EXTREME]-1;

		int iEasyMax = TSLevelSettings.MATRIX_SETTINGS [Settings.MODE_EASY].Count;
		int iMediumMax = TSLevelSettings.MATRIX_SETTINGS [Settings.MODE_MEDIUM].Count;
		int iHardMax = TSLevelSettings.MATRIX_SETTINGS [Settings.MODE_HARD].Count;
		int iExtremeMax = TSLevelSettings.MATRIX_SETTINGS [Settings.MODE_EXTREME].Count;

		easyBtnText.text =  iEasy.ToString ()+ "/" + iEasyMax.ToString();
		mediumBtnText.text =  iMedium.ToString ()+ "/" + iMediumMax.ToString();
		hardBtnText.text =  iHard.ToString ()+ "/" + iHardMax.ToString();
		extremeBtnText.text =  iExtreme.ToString ()+ "/" + iExtremeMax.ToString();

		TSUIController.Instance.UpdateThemeDisplay();
	}

	#endregion

	#region UI callback

	public void OnBackBtnClick ()
	{
		TSMain.Instance.GotoMenu ();
	}

	public void OnPlayButtonsClick (string param)
	{
		// The button passes its mode index as a string. int.Parse throws FormatException if the
		// text is not a number.
		int iMode = int.Parse( param );
		TSSoundController.Instance.PlaySound (TSSoundController.SOUND_TYPE.CLICK);
		TSMain.Instance.GotoLevelSelect (iMode);
	}

	#endregion

	#region Lifecycles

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
