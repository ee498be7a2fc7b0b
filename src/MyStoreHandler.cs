/*
 * Keeps a persistent coin economy and store purchase handler. Coins live in the PlayerPrefs key
 * totalCoins_Earned, read through getTotalCoins and written through setTotalCoins. Per-level
 * rewards and product costs come from inspector arrays indexed directly. Rewarded videos and
 * coin-pack purchases both add to the stored balance. Purchases start by index into gssInApp.SKUS,
 * and PurchaseSuccessful maps indices 0 to 6 to remove ads, level unlock, three coin packs, car
 * unlock and a bundle. Level unlocks reach the menu through Menus_Script_Handler.msh.
 */
#region Default ConsoliDLL Usings
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GSS.AdsSDK;
using GSS.Analytics;
using System.Linq;
using UnityEngine.Purchasing;
#endregion

public class MyStoreHandler : MonoBehaviour, IGSSInAppPurchases
{
    /// <summary>
    /// Mirrors the last value passed to setTotalCoins. getTotalCoins reads PlayerPrefs instead.
    /// </summary>
    private int totalCoins;

    #region COINS
	[Header("######### Rewards per Level #########")]
	public int[] totalRewardsPerLevel;

	[Header("######### Cost of Product #########")]
	public int[] costOfProduct;

	[Header("######### Video Ads Rewards and Coins Packs #########")]
	[SerializeField]private bool inMyStoreRewardedAds = false;
    public int videoReward;

    //  PACK OF Coins
    public int firstPack;
    public int secondPack;
    public int thirdPack;
    #endregion COINS

    [Header("######### Store Related Buttons #########")]
    public GameObject RemoveAdsButton;
    public GameObject unlockAllButton;
	public GameObject inAppSheet;

	[Header("######### GSS-INAPPS Script Reference #########")]
	public GSSInAppPurchases gssInApp;

 #region INSTANCE VARIABLES
	public static MyStoreHandler myStoreInstance;
	#endregion

    #region Awake ()
	/// <summary>
	/// The first instance becomes myStoreInstance and survives scene loads. Any later copy destroys
	/// its own GameObject, so the first store is the one kept listening for ads and purchases.
	/// </summary>
	void Awake ()
	{
		if (myStoreInstance == null) {
			myStoreInstance = this;
		} else if (myStoreInstance != this) {
			Destroy (gameObject);
		}

		DontDestroyOnLoad (gameObject);
	}
	#endregion

	#region On Enable ()
	void OnEnable ()
	{
		ConsoliAds.onRewardedVideoAdShownEvent += rewardedAdCompleted;
	}
	#endregion

	#region On Disable ()
	void OnDisable ()
	{
		ConsoliAds.onRewardedVideoAdShownEvent -= rewardedAdCompleted;
	}
	#endregion
        


	void Start ()
	{
		if (PlayerPrefs.GetInt ("RemoveAds") == 1) {
			RemoveAdsButton.SetActive (false);
		} else {
			RemoveAdsButton.SetActive (true);
		}
	}


		//This function will Total Coins.
		public int getTotalCoins ()
		{
			int tempTotalCoins;

			// A missing key reads as 0.
			tempTotalCoins = PlayerPrefs.GetInt ("totalCoins_Earned");
			return tempTotalCoins;
	
		}

        //This function will Update Total Coins.
        public void setTotalCoins(int temp)
        {
            totalCoins = temp;
            PlayerPrefs.SetInt("totalCoins_Earned", totalCoins);
        }

		//This Function Will Assign Specfic Rewards per Level From Array We Have Assigned in Editor.
		public int assignCoinsPerLevel (int levelNumber)
		{
			// levelNumber indexes totalRewardsPerLevel directly, so level 0 is element 0.
			return totalRewardsPerLevel [levelNumber];
		}
		//This Function will Check if User Has Enough Coins to Buy Selected Product.
		bool returnCheckTotalCoinsForProduct (int productNumber)
		{
			if (getTotalCoins () >= costOfProduct [productNumber]) {
				return true;
			} else {
				return false;
			}
		}

		//This function will See if we Have Enough Coins to Buy Selected Product.
		public bool buyProduct (int productNumber)
		{
			#region Checking And Subtracting 
			// Only reports whether the stored balance covers costOfProduct[productNumber]; the
			// balance itself is left unchanged. Example: 250 coins against a cost of 200 returns
			// true and still leaves 250.
			if (returnCheckTotalCoinsForProduct (productNumber)) {
			
				return true;
			} else {
				return false;
			}
			#endregion
		}

		//This Function Will Return Cost of Product from our Assigned Values in Editor.
		public int returnCostOfProduct (int productNumber)
		{
			return costOfProduct [productNumber];
		}

		public void showRewardedAd ()
		{

			ConsoliGSSUtills.showRewardedVideo ();
		}

		void rewardedAdCompleted ()
		{
		// Example: 100 coins with videoReward 50 stores 150.
		if (inMyStoreRewardedAds) {
			ConsoliGSSUtills.logScreen("Rewarded video ad completed now giving reward of: "+ videoReward+" Coins");
			myStoreInstance.setTotalCoins (myStoreInstance.getTotalCoins () + videoReward); //Updating Coins.
		}
		}

	/// <summary>
	/// temp is a SKU index; PurchaseSuccessful shows what each index grants.
	/// </summary>
	public void buyInApp (int temp) {
		handlerIAPItem (gssInApp.SKUS [temp].ID);
	}

	public void handlerIAPItem (string id)
	{
		GSSInAppPurchases.PurchaseItem (id, this);
	}

	/// <summary>
	/// Every check indexes SKUS directly, so gssInApp.SKUS needs at least seven entries for any
	/// call. The checks are independent ifs.
	/// </summary>
	public void PurchaseSuccessful (string Id)
		{

		if (Id.Equals (gssInApp.SKUS [0].ID)) {
			ConsoliGSSUtills.logScreen ("In Apps Purchased Successfully: Remove Ads");
			ConsoliGSSUtills.removeAds ();
			RemoveAdsButton.SetActive (false);
		}

		if (Id.Equals (gssInApp.SKUS [1].ID)) {
			ConsoliGSSUtills.logScreen ("In Apps Purchased Successfully: Unlock All Levels");
			// Stores 10 as the unlock count, then refreshes the menu's lock overlays through the
			// static msh, which must point at a menu that has run Awake.
			PlayerPrefs.SetInt ("unlockLevel", 10);
			Menus_Script_Handler.msh.levelCheck ();
		}

		if (Id.Equals (gssInApp.SKUS [2].ID)) {
			ConsoliGSSUtills.logScreen ("In Apps Purchased Successfully Pack of " + firstPack + " Coins");
			myStoreInstance.setTotalCoins (myStoreInstance.getTotalCoins () + firstPack); //Updating Coins.
		}

		if (Id.Equals (gssInApp.SKUS [3].ID)) {
			ConsoliGSSUtills.logScreen ("In Apps Purchased Successfully Pack of  " + secondPack + " Coins");
			myStoreInstance.setTotalCoins (myStoreInstance.getTotalCoins () + secondPack); //Updating Coins.
		}
		if (Id.Equals (gssInApp.SKUS [4].ID)) {
			ConsoliGSSUtills.logScreen ("In Apps Purchased Successfully Pack of  " + thirdPack + " Coins");
			myStoreInstance.setTotalCoins (myStoreInstance.getTotalCoins () + thirdPack); //Updating Coins.
		}

		if (Id.Equals (gssInApp.SKUS [5].ID)) {
			ConsoliGSSUtills.logScreen ("In Apps Purchased Successfully: Unlock All Cars");
			// Marks Car0 through Car4 as owned by storing 1.
			for (int i = 0; i < 5; i++) {
				PlayerPrefs.SetInt ("Car" + i, 1);
			}
		}

		// Grants the level unlock and remove ads together, and hides both store buttons.
		if (Id.Equals (gssInApp.SKUS [6].ID)) {
			ConsoliGSSUtills.logScreen ("In Apps Purchased Successfully: Unlock Everything");
			PlayerPrefs.SetInt ("unlockLevel", 10);
			Menus_Script_Handler.msh.levelCheck ();
			ConsoliGSSUtills.removeAds ();
			RemoveAdsButton.SetActive (false);
			unlockAllButton.SetActive (false);
		}
		}



	#region IAPS
	public void RestoreButtonClick ()
	{
		GSSInAppPurchases.restorePurchases (this);
	}
	#endregion

	/// <summary>
	/// Whatever the id, closes inAppSheet after logging. The lookups still need seven SKUS entries.
	/// </summary>
	public void PurchaseFailed (string Id)
	{
		if (gssInApp.SKUS [0].ID.Equals (Id)) {
			Debug.Log ("######################## Remove Ads InApp Canceled ###########################");
		}

		if (gssInApp.SKUS [1].ID.Equals (Id)) {
			Debug.Log ("######################## Unlock All(Levels) InApp Canceled ###########################");
		}

		if (gssInApp.SKUS [2].ID.Equals (Id)) {
			Debug.Log ("######################## Unlock All(Levels) InApp Canceled ###########################");
		}

		if (gssInApp.SKUS [3].ID.Equals (Id)) {
			Debug.Log ("######################## Unlock All(Levels) InApp Canceled ###########################");
		}

		if (gssInApp.SKUS [4].ID.Equals (Id)) {
			Debug.Log ("######################## Unlock All(Levels) InApp Canceled ###########################");
		}

		if (gssInApp.SKUS [5].ID.Equals (Id)) {
			Debug.Log ("######################## Unlock All(Levels) InApp Canceled ###########################");
		}

		if (gssInApp.SKUS [6].ID.Equals (Id)) {
			Debug.Log ("######################## Unlock All(Levels) InApp Canceled ###########################");
		}
		inAppSheet.SetActive (false);
	}
}
