/*
 * Plays the game's sounds by type. Effects and the soundtrack started through PlaySound all share
 * audioSource, so each call replaces the clip and cuts off what was playing. mainaudioSource is
 * separate, and this class only mutes it or sets its volume.
 */
using UnityEngine;

public class TSSoundController : MonoBehaviour {

	public enum SOUND_TYPE
	{
		CLICK,
		GAME_OVER,
		GAME_WIN,
		LIGHT_OFF,
		LIGHT_ON,
		ROTATION,
		SOUND_TRACK,
		TIMER,
		DRAWLINE
	}

	#region Member Declaration

	// audio source ref
	public AudioSource audioSource;
	public AudioSource mainaudioSource;

	// audio
	public AudioClip clickClip;
	public AudioClip gameoverClip;
	public AudioClip gamewinClip;
	public AudioClip lightoffClip;
	public AudioClip lightonClip;
	public AudioClip rotationClip;
	public AudioClip soundtrackClip;
	public AudioClip timerClip;
	public AudioClip drawlineClip;

	// instance
	public static TSSoundController s_instance = null;

	#endregion

	#region Properties

	public static TSSoundController Instance
	{
		get
		{
			if (s_instance == null) 
			{
				s_instance = FindObjectOfType<TSSoundController> ();
			}
			
			return s_instance;
		}
	}

	#endregion

	#region Lifecycles
	
	/// <summary>
	/// Volume goes back to 0.7 on every call. Enum values without a case of their own fall back to
	/// the click clip.
	/// </summary>
	public void PlaySound (SOUND_TYPE soundType)
	{
		audioSource.volume = 0.7f;
		switch (soundType) {
			case SOUND_TYPE.CLICK:
				audioSource.clip = clickClip;
				break;
			case SOUND_TYPE.GAME_OVER:
				audioSource.clip = gameoverClip;
				break;
			case SOUND_TYPE.GAME_WIN:
				audioSource.clip = gamewinClip;
				break;
			case SOUND_TYPE.LIGHT_OFF:
				audioSource.clip = lightoffClip;
				break;
			case SOUND_TYPE.LIGHT_ON:
				audioSource.clip = lightonClip;
				break;
			case SOUND_TYPE.ROTATION:
				audioSource.clip = rotationClip;
				break;
			case SOUND_TYPE.SOUND_TRACK:
				audioSource.clip = soundtrackClip;
				break;
			case SOUND_TYPE.TIMER:
				audioSource.clip = timerClip;
				break;
			case SOUND_TYPE.DRAWLINE:
				audioSource.clip = drawlineClip;
				break;
			default:
				audioSource.clip = clickClip;
				break;
		}
		audioSource.Play ();
	}

	/// <summary>
	/// Assigns the clip for the type, then returns the shared source's isPlaying flag.
	/// </summary>
	public bool IsPlaying (SOUND_TYPE soundType)
	{
		switch (soundType) {
		case SOUND_TYPE.CLICK:
			audioSource.clip = clickClip;
			break;
		case SOUND_TYPE.GAME_OVER:
			audioSource.clip = gameoverClip;
			break;
		case SOUND_TYPE.GAME_WIN:
			audioSource.clip = gamewinClip;
			break;
		case SOUND_TYPE.LIGHT_OFF:
			audioSource.clip = lightoffClip;
			break;
		case SOUND_TYPE.LIGHT_ON:
			audioSource.clip = lightonClip;
			break;
		case SOUND_TYPE.ROTATION:
			audioSource.clip = rotationClip;
			break;
		case SOUND_TYPE.SOUND_TRACK:
			audioSource.clip = soundtrackClip;
			break;
		case SOUND_TYPE.TIMER:
			audioSource.clip = timerClip;
			break;
		case SOUND_TYPE.DRAWLINE:
			audioSource.clip = drawlineClip;
			break;
		default:
			audioSource.clip = clickClip;
			break;
		}
		return audioSource.isPlaying;
	}

	/// <summary>
	/// Assigns the clip for the type, then stops the shared source, whichever clip was playing.
	/// </summary>
	public void StopPlaySound (SOUND_TYPE soundType)
	{
		switch (soundType) {
		case SOUND_TYPE.CLICK:
			audioSource.clip = clickClip;
			break;
		case SOUND_TYPE.GAME_OVER:
			audioSource.clip = gameoverClip;
			break;
		case SOUND_TYPE.GAME_WIN:
			audioSource.clip = gamewinClip;
			break;
		case SOUND_TYPE.LIGHT_OFF:
			audioSource.clip = lightoffClip;
			break;
		case SOUND_TYPE.LIGHT_ON:
			audioSource.clip = lightonClip;
			break;
		case SOUND_TYPE.ROTATION:
			audioSource.clip = rotationClip;
			break;
		case SOUND_TYPE.SOUND_TRACK:
			audioSource.clip = soundtrackClip;
			break;
		case SOUND_TYPE.TIMER:
			audioSource.clip = timerClip;
			break;
		case SOUND_TYPE.DRAWLINE:
			audioSource.clip = drawlineClip;
			break;
		default:
			audioSource.clip = clickClip;
			break;
		}
		audioSource.Stop ();
	}

	/// <summary>
	/// Mutes both sources together, and TSMain calls this with the saved "IsMute" flag.
	/// </summary>
	public void MuteAllSound (bool muteStatus)
	{
		audioSource.mute = muteStatus;
		mainaudioSource.mute = muteStatus;
	}

	public void SubMainVol()
	{
		// Turns the main source down to 0.15. ResumeMainVol sets it back to 0.66, not to its
		// original value.
		mainaudioSource.volume = 0.15f;
	}

	public void ResumeMainVol()
	{
		mainaudioSource.volume = 0.66f;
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
