/*
 * Holds one persistent sound manager whose child AudioSources are addressed by index. Child 0
 * plays music, child 2 plays short effects such as clicks and dings, and child 3 plays level fail
 * or complete clips, so the hierarchy order must match. The first instance survives scene loads,
 * and later copies destroy themselves. Each scene assigns the sliders, and their values are saved
 * under savedVolume and savedMusicVolume, which the menu reads back in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager_Script : MonoBehaviour {

	public static SoundManager_Script _instance;

	public Slider volumeSilder;
	public Slider musicSilder;

	public AudioClip mmSound;
	public AudioClip gpSound;
	public AudioClip buttonClick;
	public AudioClip levelFail;
	public AudioClip levelComplete;
	public AudioClip dingSound;

	//	To Avoid Destroying Sounds From Next Scene
	void Awake ()
	{
		if (_instance == null) {
			_instance = this;
		} else if (_instance != this) {
			Destroy (gameObject);
		}

		DontDestroyOnLoad (gameObject);
	}
		
	/// <summary>
	/// Master volume is global through AudioListener, while the music volume affects only the child
	/// 0 source.
	/// </summary>
	public void changeVolume ()
	{
		AudioListener.volume = volumeSilder.value;
		PlayerPrefs.SetFloat ("savedVolume", volumeSilder.value); 
	}

	public void changeMusic_Vol ()
	{
		transform.GetChild (0).GetComponent <AudioSource> ().volume = musicSilder.value;
		PlayerPrefs.SetFloat ("savedMusicVolume", musicSilder.value); 
	}

	//	Getting Saved Volume From Player Prefs
	public void set_AudioListinerVolume (float volume)
	{
		// Sets the listener and the slider from the saved value without writing PlayerPrefs.
		AudioListener.volume = volume;
		volumeSilder.value = volume;
	}

	//	Getting Music Value From Player Prefs
	public void set_AudioListinerMusic (float volume)
	{
		transform.GetChild (0).GetComponent <AudioSource> ().volume = volume;
		musicSilder.value = volume;
	}

	public void playMusic_Sound (AudioClip clip)
	{
		transform.GetChild (0).GetComponent <AudioSource> ().clip = clip;
		transform.GetChild (0).GetComponent <AudioSource> ().Play ();
	}

	public void playMusic_Sound (AudioClip clip, float volume)
	{
		transform.GetChild (0).GetComponent <AudioSource> ().clip = clip;
		transform.GetChild (0).GetComponent <AudioSource> ().Play ();
		transform.GetChild (0).GetComponent <AudioSource> ().volume = volume;
	}


	/// <summary>
	/// Clicks and dings share child 2, so starting one cuts off the other.
	/// </summary>
	public void dingSoundEffect ()
	{
		transform.GetChild (2).GetComponent <AudioSource> ().clip = dingSound;
		transform.GetChild (2).GetComponent <AudioSource> ().Play ();
	}

	public void gp_Sound_Stop ()
	{
		transform.GetChild (0).GetComponent <AudioSource> ().Stop ();
	}

	public void gp_Sound_Resume ()
	{
		transform.GetChild (0).GetComponent <AudioSource> ().Play ();
	}

	public void buttonClickSound ()
	{
		transform.GetChild (2).GetComponent <AudioSource> ().clip = buttonClick;
		transform.GetChild (2).GetComponent <AudioSource> ().Play ();
	}

	public void levelFail_Or_CompleteSound (AudioClip clip)
	{
		transform.GetChild (3).GetComponent <AudioSource> ().clip = clip;
		transform.GetChild (3).GetComponent <AudioSource> ().Play ();
	}

	public void Stop_levelFail_Or_CompleteSound ()
	{
		transform.GetChild (3).GetComponent <AudioSource> ().Stop ();
	}
}
