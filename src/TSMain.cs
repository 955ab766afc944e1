/*
 * Runs the main menu and navigation and keeps the player's saved data. Navigation methods ask
 * TSUIController to show a panel and then record the matching Settings.STATE_* value in _iState.
 * Hint count, theme, mute flag and progress are stored in PlayerPrefs, with progress kept as JSON
 * arrays. Start copies TSInitData into Settings, loads the stored values, sets the button sprites
 * and starts the soundtrack. RefreshPrefData writes the in-memory progress and then reads it back,
 * so the arrays are rebuilt from what was saved.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class TSMain : MonoBehaviour
{
	#region Member declaration

	// Variable list
	private int _iState = Settings.STATE_LOADING;
	private bool s_bAudioActive = true;
	private TSInitData _oData;
	private long s_iCntTime;
	public long s_iTimeElaps;
	public long s_iPrevTime;
	private int s_iCntFps;
	/// <summary>
	/// The total score is saved under "lights_total_score" by UpdatePrefData and read back by
	/// InitPrefData.
	/// </summary>
	public int s_iTotalScore;
	/// <summary>
	/// Holds one best score per mode. InitPrefData replaces it with four zeros when nothing is
	/// stored, or with an array sized to the stored list.
	/// </summary>
	public int[] s_aBestScore = new int[4];
	/// <summary>
	/// Holds the last level per mode, starting at 1. TSMenuMode shows it minus one as the number of
	/// levels cleared.
	/// </summary>
	public int[] s_aLastLevel = new int[]{ 1, 1, 1, 1 };
	/// <summary>
	/// Holds one int array per mode, with one star value per level of that mode in
	/// TSLevelSettings.MATRIX_SETTINGS.
	/// </summary>
	public List<int[]> s_aLevelStars = new List<int[]> ();

	private bool s_bStorageAvailable =true;

	// UI ref
	public Button themeBtn;
	public Button soundToggleBtn;
	public Button playBtn;
	public GameObject leds;
	public Image logo;
	public GameObject menuModePanel;
	public GameObject levelSelectPanel;
	public GameObject helpPanel;
	public GameObject endPanel;
	public GameObject winPanel;
	public GameObject confirmPanel;
	public GameObject langChoiceView;

	// Instances
	public static TSMain s_instance = null;

	#endregion

	#region Inspector

	public AudioSource mainAudioSource;

	#endregion

	#region Properties

	/// <summary>
	/// The first access looks up the scene's TSMain with FindObjectOfType, and later calls reuse
	/// the cached s_instance.
	/// </summary>
	public static TSMain Instance
	{
		get
		{
			if (s_instance == null) 
			{
				s_instance = FindObjectOfType<TSMain> ();
			}
			
			return s_instance;
		}
	}

	#endregion

	#region Actions

	public void SaveItem(string key,string value)
	{
		PlayerPrefs.SetString (key, value);
	}

	public void GotoMenu ()
	{
		TSUIController.Instance.ShowMain ();
		UpdateSoundBtnStatus ();
		_iState = Settings.STATE_MENU;
	}

	/// <summary>
	/// The new total is written to "HintCount", which Start reads back into Settings.HINT_COUNT on
	/// the next launch.
	/// </summary>
	public void AddHintCount (int count)
	{
		Settings.HINT_COUNT += count;
		PlayerPrefs.SetInt("HintCount",Settings.HINT_COUNT);
	}

	public void SubHintCount (int count)
	{
		// The subtraction and the save happen only while the current count is positive. For
		// example, a count of 1 minus 1 stores 0, and a count of 0 stays unchanged.
		if (Settings.HINT_COUNT > 0) {
			Settings.HINT_COUNT -= count;
			PlayerPrefs.SetInt ("HintCount", Settings.HINT_COUNT);
		}
	}

	public void GotoMenuMode ()
	{
		TSUIController.Instance.ShowMenuMode ();
		_iState = Settings.STATE_MENU_MODE;
	}

	public void BuyHintBtnClick ()
	{
		NorvaZoUtils.Instance.BuyItemDelegate ();
	}

	public void TestGongneng()
	{
		TSUIController.Instance.FadeCamera ();
	}

	public void SetLanuage(string param)
	{
		TSSoundController.Instance.PlaySound (TSSoundController.SOUND_TYPE.CLICK);
		LocalizationService.Instance.Localization = param;
		HideLangChoice ();
	}

	public void ShowLangChoice()
	{
		TSSoundController.Instance.PlaySound (TSSoundController.SOUND_TYPE.CLICK);
		// The view grows from the zero scale set in Start to full size in 0.2 seconds, with a
		// slight overshoot from easeOutBack.
		iTween.ScaleTo (langChoiceView, iTween.Hash ("easeType", iTween.EaseType.easeOutBack, "scale", Vector3.one,"time",0.2f));
	}

	public void HideLangChoice()
	{
		iTween.ScaleTo (langChoiceView, Vector3.zero, 0.2f);
	}

	public void BlinkRed()
	{
		// The play button image fades to alpha 0 over 0.3 seconds. iTween then calls BlinkRedEnd
		// by name on this GameObject to fade it back, so that method must keep its name.
		iTween.FadeTo (playBtn.gameObject.GetComponent<Image>().gameObject, iTween.Hash ("alpha",0,"time" ,0.3f,"oncompletetarget",gameObject,"oncomplete","BlinkRedEnd"));
	}

	void BlinkRedEnd()
	{
		iTween.FadeTo (playBtn.gameObject.GetComponent<Image>().gameObject, iTween.Hash ("alpha",1,"time" ,0.3f));
	}

	public void GotoLevelSelect (int iMode)
	{
		TSUIController.Instance.ShowLevelSelect ();
		TSLevelSelect.Instance.ReFreshUI (iMode);
		// Turning the component off and then on makes its OnEnable run again once ReFreshUI has
		// updated the level data.
		levelSelectPanel.GetComponent<UITSLevelSelectPanel> ().enabled = false;
		levelSelectPanel.GetComponent<UITSLevelSelectPanel> ().enabled = true;
		_iState = Settings.STATE_LEVEL_SELECT;
	}

	public void GotoGame (int iMode, int iLevel)
	{
		TSSoundController.Instance.PlaySound (TSSoundController.SOUND_TYPE.CLICK);

		// The chosen mode and level are stored before TSGame.InitStart runs, so they already hold
		// the new values when the game starts.
		Settings.LAST_MODE = iMode;
		Settings.LAST_LEVEL = iLevel;
		TSUIController.Instance.ShowGame ();
		TSGame.Instance.InitStart ();
		_iState = Settings.STATE_GAME;

	}

	public void GotoHelp ()
	{
		_iState = Settings.STATE_HELP;
	}

	#endregion

	#region UI callback

	public void ThemeBtnClick ()
	{
		TSSoundController.Instance.PlaySound (TSSoundController.SOUND_TYPE.CLICK);
		// Until "IsGoToStore" is 1, tapping theme shows the go-to-store confirm dialog instead of
		// switching.
		int iGoneToStore = PlayerPrefs.GetInt ("IsGoToStore", 0);
		// The value 1 counts as having visited the store. Any other value, including the default
		// 0, shows the confirm dialog instead.
		if (iGoneToStore == 1) {
			ChangeTheme ();
		} else {
			TSUIController.Instance.ShowConfirm (Settings.CONFIRM_TYPE_GOTOSTORE, string.Empty);
		}
	}

	public void ChangeTheme()
	{
		// Theme 0 switches to 1 and any other value switches to 0. The value is saved first, then
		// the button sprite and the on-screen theme are updated.
		if (Settings.THEME_TYPE == 0) {
			PlayerPrefs.SetInt("ThemeType",1);
			Settings.THEME_TYPE = 1;
		} else {
			PlayerPrefs.SetInt("ThemeType",0);
			Settings.THEME_TYPE = 0;
		}
		UpdateThemeBtnStatus ();	
		TSUIController.Instance.UpdateThemeDisplay ();
	}

	public void SoundToggleClick (Button obj)
	{
		int nMute = PlayerPrefs.GetInt ("IsMute", 0);
		// Unmuting plays the click only after sound is turned back on, so the player hears it.
		if (nMute == 0) {
			PlayerPrefs.SetInt ("IsMute", 1);
			TSSoundController.Instance.MuteAllSound (true);
		} else {
			PlayerPrefs.SetInt ("IsMute", 0);
			TSSoundController.Instance.MuteAllSound (false);
			TSSoundController.Instance.PlaySound (TSSoundController.SOUND_TYPE.CLICK);
		}
		UpdateSoundBtnStatus (obj);
	}

	#endregion

	#region Lifecycles

	void Update()
	{				
		
	}

	void UpdateThemeBtnStatus()
	{
		if (Settings.THEME_TYPE == 0) {
			themeBtn.GetComponent<Image>().sprite = Resources.Load<Sprite> ("but_moon");
		} else {
			themeBtn.GetComponent<Image>().sprite = Resources.Load<Sprite> ("but_sun");
		}
	}

	/// <summary>
	/// The sprite sheet is chosen from the button's current sprite name: "audio_icon_0" or
	/// "audio_icon_1" loads "audio_icon", anything else loads "audio_icon1". Index 0 is the unmuted
	/// icon with volume 1, and index 1 is the muted icon with volume 0.
	/// </summary>
	public void UpdateSoundBtnStatus (Button objBtn)
	{
		int nMute = PlayerPrefs.GetInt ("IsMute", 0);
		Sprite[] aSoundIcons;
		string oSprName = objBtn.GetComponent<Image> ().sprite.name;
		if (oSprName == "audio_icon_0" || oSprName == "audio_icon_1") {
			aSoundIcons = Resources.LoadAll<Sprite> ("audio_icon");
		} else {
			aSoundIcons = Resources.LoadAll<Sprite> ("audio_icon1");
		}
		if (nMute == 0) {
			mainAudioSource.volume = 1;
			objBtn.GetComponent<Image> ().sprite = aSoundIcons [0];
		} else {
			mainAudioSource.volume = 0;
			objBtn.GetComponent<Image> ().sprite = aSoundIcons [1];
		}
	}

	/// <summary>
	/// Unlike the overload that takes a button, this always uses the "audio_icon" sheet and always
	/// targets soundToggleBtn.
	/// </summary>
	public void UpdateSoundBtnStatus ()
	{
		int nMute = PlayerPrefs.GetInt ("IsMute", 0);
		Sprite[] aSoundIcons;
		aSoundIcons = Resources.LoadAll<Sprite> ("audio_icon");
		if (nMute == 0) {
			mainAudioSource.volume = 1;
			soundToggleBtn.GetComponent<Image> ().sprite = aSoundIcons [0];
		} else {
			mainAudioSource.volume = 0;
			soundToggleBtn.GetComponent<Image> ().sprite = aSoundIcons [1];
		}
	}

	void Start ()
	{
		Settings.NUM_COLS = TSInitData.num_cols;
		Settings.NUM_ROWS = TSInitData.num_rows;
		Settings.TIME = TSInitData.time;
		Settings.SCORE_MULTIPLIER = TSInitData.score_multiplier;
		Settings.ENABLE_FULLSCREEN = TSInitData.fullscreen;
		Settings.ENABLE_CHECK_ORIENTATION = TSInitData.check_orientation;	
		// Hint count and theme are read before UpdateThemeBtnStatus runs below, because that
		// method picks its sprite from Settings.THEME_TYPE.
		Settings.HINT_COUNT = PlayerPrefs.GetInt ("HintCount", 0);	

		Settings.THEME_TYPE = PlayerPrefs.GetInt ("ThemeType", 0);

		InitPrefData ();

		UpdateSoundBtnStatus (soundToggleBtn);
		UpdateThemeBtnStatus ();
		TSUIController.Instance.ShowMain ();

		// The language view starts at zero scale so that ShowLangChoice can grow it into view.
		langChoiceView.transform.localScale = Vector3.zero;

		// The stored mute flag is applied before the soundtrack starts, so a muted player never
		// hears it start.
		TSSoundController.Instance.MuteAllSound (PlayerPrefs.GetInt ("IsMute", 0) == 1);
		TSSoundController.Instance.PlaySound (TSSoundController.SOUND_TYPE.SOUND_TRACK);

		TSUIController.Instance.UpdateThemeDisplay ();
	}

	#endregion

	#region Helpers

	public void RefreshPrefData ()
	{
		UpdatePrefData ();
		InitPrefData ();
	}

	/// <summary>
	/// Each array is saved as a JSON string. For example, best scores {10,0,0,0} become a
	/// four-element array under "lights_best_score", and level stars become an array of arrays.
	/// </summary>
	private void UpdatePrefData ()
	{
		PlayerPrefs.SetInt ("lights_total_score", s_iTotalScore);
		JArray aData = new JArray ();
		for (int i = 0; i < s_aBestScore.Length; i++) {
			aData.Add (s_aBestScore [i]);
		}
		PlayerPrefs.SetString ("lights_best_score", aData.ToString ());

		aData = new JArray ();
		for (int i = 0; i < s_aLastLevel.Length; i++) {
			aData.Add (s_aLastLevel [i]);
		}
		PlayerPrefs.SetString ("lights_last_level", aData.ToString ());

		aData = new JArray ();
		for (int i = 0; i < s_aLevelStars.Count; i++) {
			JArray aLevelStar = new JArray ();
			for (int j = 0; j < s_aLevelStars[i].Length; j++) {
				aLevelStar.Add (s_aLevelStars [i] [j]);
			}
			aData.Add (aLevelStar);
		}
		PlayerPrefs.SetString ("lights_level_stars", aData.ToString ());
	}

	private void InitPrefData ()
	{
		// Clearing is needed because both branches below append one array per mode, and
		// RefreshPrefData calls this more than once.
		s_aLevelStars.Clear ();
		s_iTotalScore = PlayerPrefs.GetInt ("lights_total_score", 0);
		JArray aBestScore = JArray.Parse (PlayerPrefs.GetString ("lights_best_score", "[]"));
		// The default "[]" gives four zero best scores. A stored list sets the array length to its
		// own count.
		if (aBestScore.Count () == 0) {
			s_aBestScore = new int[4];
		} else {
			s_aBestScore = new int[aBestScore.Count()];
			for (int i = 0; i < s_aBestScore.Length; i++) {
				s_aBestScore [i] = (int)aBestScore [i];
			}
		}

		JArray aLastLevel = JArray.Parse (PlayerPrefs.GetString ("lights_last_level", "[]"));
		if (aLastLevel.Count () == 0) {
			s_aLastLevel = new int[]{ 1, 1, 1, 1 };
		} else {
			s_aLastLevel = new int[aLastLevel.Count ()];
			for (int i = 0; i < s_aLastLevel.Length; i++) {
				s_aLastLevel [i] = (int)aLastLevel [i];
			}
		}

		JArray aLevelStars = JArray.Parse (PlayerPrefs.GetString ("lights_level_stars", "[]"));
		// With no stored stars, each mode gets a zero-filled array whose length is that mode's
		// level count.
		if (aLevelStars.Count () == 0) {
			for (int i = 0; i < TSLevelSettings.MATRIX_SETTINGS.Count; i++) {
				JArray aLevelStar = new JArray ();
				var starCount = TSLevelSettings.MATRIX_SETTINGS [i].Count;
				s_aLevelStars.Add (new int[starCount]);
				for (int j = 0; j < s_aLevelStars[i].Length; j++) {
					aLevelStar.Add (0);
					s_aLevelStars [i] [j] = 0;
				}
				aLevelStars.Add (aLevelStar);
			}
		} else {
			// Exactly four stored mode entries are read. Each one is fitted to the mode's current
			// level count: stored [3,2] with 5 levels becomes [3,2,0,0,0], and longer stored lists
			// are cut to the level count.
			for (int i = 0; i < 4; i++) {
				JArray aLevelStar = (JArray)aLevelStars [i];
				var starCount = TSLevelSettings.MATRIX_SETTINGS [i].Count;
				s_aLevelStars.Add (new int[starCount]);
				if (aLevelStar.Count () < starCount) {
					for (int j = 0; j < starCount; j++) {
						if (j >= aLevelStar.Count ()) {
							aLevelStar.Add (0);
							s_aLevelStars [i] [j] = 0;
						} else {
							s_aLevelStars [i] [j] = (int)aLevelStar [j];
						}
					}
				} else {
					for (int j = 0; j < starCount; j++) {
						s_aLevelStars [i] [j] = (int)aLevelStar [j];
					}
				}
			}
		}
	}

	#endregion
}
