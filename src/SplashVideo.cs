/*
 * Plays a full-screen movie chosen by the company field with hidden controls, then either loads
 * scene index 1 at once or shows the privacy panel after 2 seconds. The "privacy" pref decides
 * which: accepting stores 1 so later launches go straight on, while declining shows okPanel, whose
 * button brings the privacy panel back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class SplashVideo : MonoBehaviour
{
	public enum Company
	{
		solraTor,
		vitalSplash,
		pelderixSplash,
		titanSplash,
		whiplashSplash,
		bribeVelSplash,
	}
	/// <summary>
	/// Inspector value picks which movie Start plays.
	/// </summary>
	public Company company = Company.solraTor;
	public GameObject okPanel;
	public GameObject privacyPanel;

	void Start()
	{
		// Plays the chosen company's movie with hidden controls.
		switch (company) {

		case Company.solraTor:

            Debug.Log("solraTor");
            Handheld.PlayFullScreenMovie("SolraTor.mp4", Color.black, FullScreenMovieControlMode.Hidden);
			break;

		case Company.vitalSplash:
			Debug.Log ("vitalSplash");

			Handheld.PlayFullScreenMovie ("Vital.mp4", Color.black,FullScreenMovieControlMode.Hidden);
			break;
		
		case Company.pelderixSplash:
			Debug.Log ("pelderixSplash");

            Handheld.PlayFullScreenMovie ("PELDERIX.mp4",Color.black,FullScreenMovieControlMode.Hidden);
			break;
		
		case Company.titanSplash:
			Debug.Log ("titanSplash");

			Handheld.PlayFullScreenMovie ("Titan.mp4",Color.black,FullScreenMovieControlMode.Hidden);
			break;
		
		case Company.whiplashSplash:
			Debug.Log ("whiplashSplash");

			Handheld.PlayFullScreenMovie ("Whiplash.mp4",Color.black,FullScreenMovieControlMode.Hidden);
			break;
		
		case Company.bribeVelSplash:
			Debug.Log ("bribeVelSplash");

			Handheld.PlayFullScreenMovie ("BRAVAREN.mp4",Color.black,FullScreenMovieControlMode.Hidden);
			break;
		
		default:
			Debug.Log ("NOTHING");
			break;
		
		}


		// GetInt returns 0 for a missing key, so a first launch takes the delayed branch.
		if (PlayerPrefs.GetInt ("privacy") == 1) {

			SceneManager.LoadScene (1);
		} else {
			// Invoke finds delay by name, so renaming that method silently stops the panel from
			// appearing.
			Invoke ("delay", 2f);
		}

	}

	public void acceptbtn()
	{
		SceneManager.LoadScene (1);
				// LoadScene only takes effect at the end of the frame, so this SetInt still runs
				// and the choice is saved.
				PlayerPrefs.SetInt ("privacy", 1);
	}

	public void declinebtn()
	{
		okPanel.SetActive (true);
	}
	public void okbtn()
	{
				privacyPanel.SetActive (true);
				okPanel.SetActive (false);
	}

	public void OpenPrivacyUrl()
	{
		Application.OpenURL("http://privacy.example/policy.html");
	}

    public void delay()
    {
        privacyPanel.SetActive(true);
    }
}
