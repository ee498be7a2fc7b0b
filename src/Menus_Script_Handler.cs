/*
 * Drives the main menu and level selection screens. Awake picks a privacy link and icon from
 * whichever store flag is set. Start shows the loading screen, the banner and any pending ad,
 * restores saved volumes, and can jump straight to level selection. Level progress lives in the
 * PlayerPrefs key unlockLevel: rewarded ads raise it by one, and the unlock-all purchase sets it
 * to the full level count. levelCheck turns that count into hidden lock overlays. Purchases and
 * restores pass this object to GSSInAppPurchases, and this class implements IGSSInAppPurchases, so
 * its PurchaseSuccessful and PurchaseFailed handle the results. The static msh lets other scripts
 * reach the live menu.
 */
#region Default ConsoliDLL Usings

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GSS.AdsSDK;
using GSS.Analytics;
using System.Linq;
using System.Text;

#endregion
using UnityEngine.Purchasing;


public class Menus_Script_Handler : MonoBehaviour, IGSSInAppPurchases
{
	#region Main Menu Scrsen Variables
	[Header("######### Main Menu Screen Stuff #########")]
	public GameObject PlayButton;
	public GameObject loadingScreenObject;
	public GameObject main_menu_screen;
	public GameObject level_selection;
	public GameObject unlockAllButton;
	public GameObject RemoveAdsButton;
	public GameObject restore, rewardedAdsButton;
	public GameObject privacyButton;
	#endregion

	#region About Us
	[Header("######### About Us Screen Stuff #########")]
	public GameObject aboutUs_Dialoug;
	public GameObject aboutUsButton;
	public string aboutUs_text;
	public Text aboutUs_Text_UI;
	public GameObject[] aboutUsDialoug_InteractiveButtons;
	#endregion

	#region Settings
	[Header("######### Settings Screen Stuff #########")]
	public GameObject settings_Dialoug;
	public Image lowGraphicsButton;
	public Image mediumGraphicsButton;
	public Image highGraphicsButton;
	public Sprite lowCheckRed;
	public Sprite mediumCheckRed;
	public Sprite highCheckRed;
	public Sprite lowCheckGreen;
	public Sprite mediumCheckGreen;
	public Sprite highCheckGreen;
	public string fb_Link;
	public string youTube_Link;
	public string gPlus_Link;
	public string twitterLink;
	#endregion

	#region Level Selection
	[Header("######### Level Selection Screen Stuff #########")]
	public GameObject[] level;
	/// <summary>
	/// Copy of the saved unlock count, taken on the last levelCheck.
	/// </summary>
	public int playerPrefUnlockValue;
	#endregion

	#region IMPORTANT STORE SPECIFIC ELEMENTS
	[Header("######### Other Important Variables Stuff #########")]
	public bool inLevelSelection = false;
	/// <summary>
	/// Awake uses only the first flag set, in declared order. The chosen flag selects index 0 to 4
	/// in privacyLinks and privacyImages, so both arrays need an entry at that index.
	/// </summary>
	public bool vitalStore = false;
	public bool gssStore = false;
	public bool titanStore = false;
	public bool whiplashStore = false;
	public bool bravarenStore = false;
	public GSSInAppPurchases gssInApp;
	public Slider volumeSilder_ref;
	public Slider musicSilder_ref;
	#endregion


	public bool showSocialMediaButtons;
	public string currentPrivacyLink;
	public string[] privacyLinks;
	public Sprite[] privacyImages;

	#region DEBUG TOOL FOR CLEARING DATA
	[Header("######### CLEAR ALL DATA (EDITOR ONLY) #########")]
	public bool clearData;
	#endregion DEBUG TOOL

	/// <summary>
	/// Set in Awake to the latest menu instance. MyStoreHandler calls levelCheck through it after
	/// level purchases.
	/// </summary>
	public static Menus_Script_Handler msh;

	public void privacyButton_Click(){
		#region Button Click Sound
		if(SoundManager_Script._instance != null){
			SoundManager_Script._instance.buttonClickSound();
		}
		#endregion

		#region /* PRIVACY LINK OPENING*/
		Application.OpenURL (currentPrivacyLink);
		#endregion
	}



	#region Awake ()
	public GameObject consoli;

	void Awake ()
	{
		msh = this;

		#region ConsoliDLL Object Activate
		consoli.SetActive (true);
		#endregion
		Time.timeScale = 1f; /*Set Time Scale Back to Normal*/

		#region About Us Scrols
		aboutUs_Text_UI.text = aboutUs_text; /*Assigning String to about Us Text*/
		#endregion

		#region /* PRIVACY POLICIES*/
		// With no store flag set, currentPrivacyLink and showSocialMediaButtons keep their
		// inspector values.
		if (vitalStore == true) {
			currentPrivacyLink = privacyLinks [0];
			privacyButton.GetComponent<Image> ().sprite = privacyImages [0];
			showSocialMediaButtons = false;
		} else if (gssStore == true) {
			currentPrivacyLink = privacyLinks [1];
			privacyButton.GetComponent<Image> ().sprite = privacyImages [1];
			showSocialMediaButtons = true;
		} else if (titanStore == true) {
			currentPrivacyLink = privacyLinks [2];
			privacyButton.GetComponent<Image> ().sprite = privacyImages [2];
			showSocialMediaButtons = true;
		} else if (whiplashStore == true) {
			currentPrivacyLink = privacyLinks [3];
			privacyButton.GetComponent<Image> ().sprite = privacyImages [3];
			showSocialMediaButtons = true;
		} else if (bravarenStore == true) {
			currentPrivacyLink = privacyLinks [4];
			privacyButton.GetComponent<Image> ().sprite = privacyImages [4];
			showSocialMediaButtons = true;
		}

		if (privacyButton.GetComponent<Image> () != null) {
			privacyButton.GetComponent<Image> ().SetNativeSize ();
		}
		#endregion

		#region /* HIDE SOCIAL MEDIA BUTTONS */
		// Hides every entry in aboutUsDialoug_InteractiveButtons whenever social buttons are off.
		if (showSocialMediaButtons == false) {
			for (int i = 0; i < aboutUsDialoug_InteractiveButtons.Length; i++) {
				aboutUsDialoug_InteractiveButtons [i].SetActive (false);
			}
		}
		#endregion
	}
	#endregion

	#region On Enable ()
	void OnEnable ()
	{
		// Subscribes only while enabled, paired with OnDisable, so a disabled or unloaded menu
		// stops reacting to rewarded videos.
		ConsoliAds.onRewardedVideoAdShownEvent += rewardedAdCompleted;
	}
	#endregion



	#region On Disable ()
	void OnDisable ()
	{
		ConsoliAds.onRewardedVideoAdShownEvent -= rewardedAdCompleted;
	}
	#endregion
	

	#region Start ()
	//// Use this for initialization
	void Start ()
	{
		// showMainMenuAds runs before the Coming_From_GP check below. The ChartBoastPart flag set
		// there is therefore consumed on the next showMainMenuAds call, such as from backButton,
		// not on this one.
		StartCoroutine (loadScreenDisplay ());
		showMainMenuAds ();

		#region Coming From Google PLay Game Main Menu Will Show Play Button Pressed
		print (PlayerPrefs.GetString ("Coming_From_GP"));

		// One-shot flag. When the key holds Yes, the menu opens straight on level selection, and
		// the key is deleted so the next visit starts normally.
		if (PlayerPrefs.GetString ("Coming_From_GP").Equals ("Yes")) {
			playButton ();
			PlayerPrefs.DeleteKey ("Coming_From_GP");
			PlayerPrefs.SetInt ("ChartBoastPart", 1);
		}

		#endregion

		#region Remove Ads Button State Checker
		if (PlayerPrefs.GetInt ("RemoveAds") == 1) {
				RemoveAdsButton.SetActive (false);
			} else {
				RemoveAdsButton.SetActive (true);
			}
		#endregion

		#region Sound Manager Stuffs

		// Expects the persistent SoundManager_Script instance to exist by now. The sliders are
		// rebound to this scene's UI, and the saved volumes, defaulting to 1, are pushed into both
		// the audio and the sliders.
		SoundManager_Script._instance.playMusic_Sound (SoundManager_Script._instance.mmSound);
		SoundManager_Script._instance.volumeSilder = volumeSilder_ref;
		SoundManager_Script._instance.musicSilder = musicSilder_ref;
		SoundManager_Script._instance.set_AudioListinerVolume (PlayerPrefs.GetFloat ("savedVolume", 1f));
		SoundManager_Script._instance.set_AudioListinerMusic (PlayerPrefs.GetFloat ("savedMusicVolume", 1f));

		#endregion
	}
	#endregion



	#region Reward Video Stuff
	public void showRewardedAd(){
		ConsoliGSSUtills.showRewardedVideo();
	}
	#endregion

	/// <summary>
	/// Runs on every rewarded video shown while this menu is enabled, and unlocks one more level.
	/// With no saved key the count starts at 1, so the first ad stores 2 and opens the second
	/// level. Once the count reaches level.Length, both unlock buttons are hidden. MyStoreHandler
	/// listens to the same event, so one ad can reach both handlers.
	/// </summary>
	void rewardedAdCompleted ()
	{
		PlayerPrefs.SetInt ("unlockLevel", PlayerPrefs.GetInt ("unlockLevel", 1) + 1);
		ConsoliGSSUtills.logScreen("User Unlocked Level No: " + PlayerPrefs.GetInt ("unlockLevel", 1) + " from Rewarded Ad");

		if (PlayerPrefs.GetInt ("unlockLevel") >= level.Length) {
			unlockAllButton.SetActive (false);
			rewardedAdsButton.SetActive (false);
		}
		levelCheck (); 
	}

	/// <summary>
	/// Consumes the ChartBoastPart flag. When it is 1, showAd(1) runs once and the flag is reset to
	/// 0, so later returns to the menu show nothing until it is set again.
	/// </summary>
	void showMainMenuAds ()
	{
		if (PlayerPrefs.GetInt ("ChartBoastPart") == 1) {
			ConsoliGSSUtills.showAd (1);
			PlayerPrefs.SetInt ("ChartBoastPart", 0);
		}
	}

	/// <summary>
	/// Requests the banner, then covers the menu with the loading screen for 2 seconds. Awake
	/// resets timeScale to 1, so this scaled wait runs at normal speed.
	/// </summary>
	IEnumerator loadScreenDisplay ()
	{
		#region Showing Banner
		Debug.Log ("Banner Call Sent Now Show Ad = Banner");
		ConsoliGSSUtills.showBanner ();
		#endregion
		loadingScreenObject.SetActive (true);
		yield return new WaitForSeconds (2f);
		loadingScreenObject.SetActive (false);
	}

	#region Update ()
	// Update is called once per frame
	void Update ()
	{
		if (inLevelSelection == false) {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				#region Showing InApp Exit Ad Instead of Store Ad
				Debug.Log ("Interstitial Call Sent Now Show Ad = AppExit Interstitial");
				ConsoliGSSUtills.showExitAd ();
				#endregion
			}
		} else if (inLevelSelection == true) {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				backButton ();
			}
		}
	}
	#endregion

	public void aboutUsDialoug (bool show)
	{
		#region Button Click Sound
		if (SoundManager_Script._instance != null) {
			SoundManager_Script._instance.buttonClickSound ();
		}
		#endregion

		if (show == true) {
			aboutUs_Dialoug.SetActive (true);
		} else if (show == false) {
			aboutUs_Dialoug.SetActive (false);
		}
	}

	public void settingsDialoug (bool show)
	{
		#region Button Click Sound
		if (SoundManager_Script._instance != null) {
			SoundManager_Script._instance.buttonClickSound ();
		}
		#endregion

		if (show == true) {
			settings_Dialoug.SetActive (true);
		} else if (show == false) {
			settings_Dialoug.SetActive (false);
		}
	}

	public void rateUSButton ()
	{
		#region Button Click Sound
		if (SoundManager_Script._instance != null) {
			SoundManager_Script._instance.buttonClickSound ();
		}
		#endregion

		ConsoliGSSUtills.logScreen ("User Rated from Main Menu Button");

		Application.OpenURL (ConsoliAds.Instance.RateUsURL ());
	}

	public void moreAppsButton ()
	{
		#region Button Click Sound
		if (SoundManager_Script._instance != null) {
			SoundManager_Script._instance.buttonClickSound ();
		}
		#endregion

		ConsoliGSSUtills.logScreen ("User Rated from Main Menu Button");

		Application.OpenURL (ConsoliAds.Instance.MoreFunURL ());
	}

	#region Social Media Redirections
	public void visitFacebook ()
	{
		#region Button Click Sound
		if (SoundManager_Script._instance != null) {
			SoundManager_Script._instance.buttonClickSound ();
		}
		#endregion

		Application.OpenURL (fb_Link);
	}

	public void visitYoutube ()
	{
		#region Button Click Sound
		if (SoundManager_Script._instance != null) {
			SoundManager_Script._instance.buttonClickSound ();
		}
		#endregion

		Application.OpenURL (youTube_Link);
	}

	public void visitTwitter(){
		#region Button Click Sound
		if (SoundManager_Script._instance != null) {
			SoundManager_Script._instance.buttonClickSound ();
		}
		#endregion

		Application.OpenURL (twitterLink);
	}

	/// <summary>
	/// Unlike the other link buttons, plays no click sound.
	/// </summary>
	public void visitGooglePlus ()
	{
		Application.OpenURL (gPlus_Link);
	}
	#endregion

	/// <summary>
	/// Also called from Start for the Coming_From_GP case. It swaps panels and sets
	/// inLevelSelection so that Escape now returns to the main menu. level_selection_initaliztion
	/// then refreshes the lock overlays.
	/// </summary>
	public void playButton ()
	{
		#region Button Click Sound
		if (SoundManager_Script._instance != null) {
			SoundManager_Script._instance.buttonClickSound ();
		}
		#endregion
			
		main_menu_screen.SetActive (false);
		level_selection.SetActive (true);
		inLevelSelection = true;
		level_selection_initaliztion ();
			
	}

	public void changeQuality_Settings (int quality)
	{
		#region Button Click Sound
		if (SoundManager_Script._instance != null) {
			SoundManager_Script._instance.buttonClickSound ();
		}
		#endregion

		// Maps choice 1, 2 and 3 to the project's quality level indices 1, 3 and 5; any other
		// value changes nothing. Passing false leaves expensive changes unapplied. The three
		// sprites are swapped so only the chosen button shows green.
		switch (quality) {
		case 1:
			QualitySettings.SetQualityLevel (1, false);
			QualitySettings.vSyncCount = 0;
			QualitySettings.antiAliasing = 0;

			lowGraphicsButton.sprite = lowCheckGreen;
			mediumGraphicsButton.sprite = mediumCheckRed;
			highGraphicsButton.sprite = highCheckRed;
			break;	
		case 2:
			QualitySettings.SetQualityLevel (3, false);
			QualitySettings.vSyncCount = 0;
			QualitySettings.antiAliasing = 0;

			lowGraphicsButton.sprite = lowCheckRed;
			mediumGraphicsButton.sprite = mediumCheckGreen;
			highGraphicsButton.sprite = highCheckRed;
			break;
		case 3:
			QualitySettings.SetQualityLevel (5, false);
			QualitySettings.vSyncCount = 0;
			QualitySettings.antiAliasing = 2;

			lowGraphicsButton.sprite = lowCheckRed;
			mediumGraphicsButton.sprite = mediumCheckRed;
			highGraphicsButton.sprite = highCheckGreen;
			break;
		}
	}

	#region IAPS
	public void RestoreButtonClick ()
	{
		#region Button Click Sound
		if (SoundManager_Script._instance != null) {
			SoundManager_Script._instance.buttonClickSound ();
		}
		#endregion

		GSSInAppPurchases.restorePurchases (this);
	}
	#endregion

	/// <summary>
	/// Here the key is read with no default, so a missing unlockLevel reads 0 and the buttons stay
	/// visible. levelCheck still treats a missing key as 1.
	/// </summary>
	public void level_selection_initaliztion ()
	{
		Time.timeScale = 1f; /*Set Time Scale Back to Normal*/
		if (PlayerPrefs.GetInt ("unlockLevel") >= level.Length) {
			unlockAllButton.SetActive (false);
			rewardedAdsButton.SetActive (false);
		}

		#region Showing Level Selection Screen
		ConsoliGSSUtills.logScreen ("Showing Level Selection Screen");
		#endregion
		levelCheck ();
	}

	/// <summary>
	/// Hides the lock overlay of the first unlockLevel levels, capped at level.Length, and never
	/// shows one again. Example: unlockLevel 3 with 10 levels hides the overlays on level[0] to
	/// level[2].
	/// </summary>
	public void levelCheck ()
	{
		playerPrefUnlockValue = PlayerPrefs.GetInt ("unlockLevel", 1);

		for (int i = 0; i < playerPrefUnlockValue && i < level.Length; i++) {
			level [i].transform.GetChild (1).gameObject.SetActive (false);
		}
	}

	public void PlayLevel (int levelNumber)
	{
		// levelNumber is 1-based, so PlayLevel(3) checks level[2]. A locked level is ignored
		// silently. An open one stores Selected_level and loads scene index 2 behind the loading
		// screen.
		GameObject lockOverlay = level [levelNumber - 1].transform.GetChild (1).gameObject;
		
		if (lockOverlay.activeSelf == false) {
			
			#region Button Click Sound
			if (SoundManager_Script._instance != null) {
				SoundManager_Script._instance.buttonClickSound ();
			}
			#endregion
		
			/*STORING LEVEL*/
			loadingScreenObject.SetActive (true);
			PlayerPrefs.SetInt ("Selected_level", levelNumber);
			SceneManager.LoadScene (2);
		}
	}

	public void handlerIAPItem (string id)
	{
		GSSInAppPurchases.PurchaseItem (id, this);
	}

	#region UI Buttons
	public void unlockAllButtonPressed ()
	{
		#region Button Click Sound
		if (SoundManager_Script._instance != null) {
			SoundManager_Script._instance.buttonClickSound ();
		}
		#endregion

		// SKUS[1] is treated as the unlock-all product and SKUS[0] as remove ads, matching
		// PurchaseSuccessful and PurchaseFailed.
		handlerIAPItem (gssInApp.SKUS [1].ID);
	}

	public void RemoveAdsButtonPressed ()
	{
		#region Button Click Sound
		if (SoundManager_Script._instance != null) {
			SoundManager_Script._instance.buttonClickSound ();
		}
		#endregion

		handlerIAPItem (gssInApp.SKUS [0].ID);
	}
	#endregion

	/// <summary>
	/// Reverses playButton, then gives showMainMenuAds another chance to run a pending ad.
	/// </summary>
	public void backButton ()
	{
		#region Button Click Sound
		if (SoundManager_Script._instance != null) {
			SoundManager_Script._instance.buttonClickSound ();
		}
		#endregion

		inLevelSelection = false;	
		main_menu_screen.SetActive (true);
		level_selection.SetActive (false);
		showMainMenuAds ();
	}



	#region IAPS InApps
	/// <summary>
	/// Only logs. Ids other than SKUS[0] and SKUS[1] pass through with nothing done.
	/// </summary>
	public void PurchaseFailed (string Id)
	{
		if (gssInApp.SKUS [0].ID.Equals (Id)) {
			Debug.Log ("######################## Remove Ads InApp Canceled ###########################");
		}

		if (gssInApp.SKUS [1].ID.Equals (Id)) {
			Debug.Log ("######################## Unlock All(Levels) InApp Canceled ###########################");
		}
	}

	/// <summary>
	/// The two checks are separate ifs, so an id matching neither does nothing.
	/// </summary>
	public void PurchaseSuccessful (string Id)
	{
		if (Id.Equals (gssInApp.SKUS [0].ID)) {
			ConsoliGSSUtills.logScreen ("Remove Ads In Apps Purchased Successfully");
			ConsoliGSSUtills.removeAds ();
			RemoveAdsButton.SetActive (false);
		}

		if (Id.Equals (gssInApp.SKUS [1].ID)) {
			ConsoliGSSUtills.logScreen ("Unlock All(Levels) In Apps Purchased Successfully");
			// Storing level.Length makes the level_selection_initaliztion call hide both unlock
			// buttons and, through levelCheck, every lock overlay.
			PlayerPrefs.SetInt ("unlockLevel", level.Length);
			level_selection_initaliztion ();
		}
	}


	#endregion
}
