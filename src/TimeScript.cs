using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts TimerVal down once per second, and the level fails when it reaches exactly 0.
/// </summary>
public class TimeScript : MonoBehaviour
{
	float minutes;
	float seconds;

	public Text TimerText;//public variable is accessable in editor.
	public float TimerVal;
	public bool mm_ss;
	public bool Stop;
	public bool initalized;
	float val = 1;

	void Start()
	{
		val = 1 / TimerVal;
		TimerText.text = TimerVal.ToString();
	}

	/// <summary>
	/// Disabling the object stops these coroutines, and each enable starts a fresh pair.
	/// </summary>
	void OnEnable()
	{
		StartCoroutine(TimeCounter());
		StartCoroutine (delayedLevelFail ());
	}

	IEnumerator TimerStart()
	{
		yield return new WaitForSeconds (3.0f);

		StartCoroutine(TimeCounter());

	}

	/// <summary>
	/// Each call waits 1 s, ticks once and starts a new copy of itself. With mm_ss, 125 shows as
	/// 02:05.
	/// </summary>
	IEnumerator TimeCounter()
	{
		yield return new WaitForSeconds (1f);

		if (!Stop) {
			TimerVal = TimerVal - 1f;
		}

		if (mm_ss)
		{
			minutes = Mathf.Floor(TimerVal / 60);
			seconds = TimerVal % 60;
			if (!Stop)
			{
				TimerText.text = string.Format("{0:00}:{1:00}",minutes, seconds);
			}
		}

		else if(!Stop){
			TimerText.text = TimerVal.ToString();
		}

		// Below 30 the text turns red and its Animator starts, so TimerText needs an Animator.
		if (TimerVal < 30) {
			TimerText.color = Color.red;

			if (!TimerText.gameObject.GetComponent<Animator> ().enabled)
			{
				TimerText.gameObject.GetComponent<Animator> ().enabled = true;
			}
		}

		StartCoroutine(TimeCounter());
	}

	IEnumerator delayedLevelFail()
	{
		yield return new WaitForSeconds (0.5f);

		// Polled every 0.5 s. Equality with 0 holds only because TimerVal drops in whole steps
		// from a whole start value. gsh is null once the level has ended, and then the poll does
		// nothing.
		if (TimerVal == 0 && Gameplay_Script_Handler.gsh != null) {
			Gameplay_Script_Handler.gsh.level_fail_dailoug();
		}
		StartCoroutine (delayedLevelFail ());
	}
}
