/*
 * Checks the splash and main menu scenes and the in-app store. Host.Menu loads the menu,
 * optionally after an action that seeds PlayerPrefs, and the tests call the menu's button
 * handlers, then read back PlayerPrefs keys, panel visibility and the lines that URL opening, ads
 * and purchases leave in Engine.log. A purchase goes through only for ids added to
 * GSSInAppPurchases.paidIds, so each purchase check first marks which SKUs count as paid.
 */
using System.Linq;
using System.Reflection;
using GSS.AdsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Level n sits at index n - 1; child 1 of its button is active while that level is locked.
    /// </summary>
    static bool Locked(Menus_Script_Handler menu, int level) => menu.level[level - 1].transform.GetChild(1).gameObject.activeSelf;

    [Fact]
    public void splash_plays_the_movie_and_asks_for_consent()
    {
        // Deleting the privacy key makes the splash ask for consent: the movie starts within 1.9
        // seconds and the privacy panel appears between 1.9 and 2.1 seconds.
        Host.Menu(() => PlayerPrefs.DeleteKey("privacy"));
        var splash = Scenes.splash;
        Engine.Step(1.9f);
        Assert.Contains("Play movie: SolraTor.mp4", Engine.log);
        Assert.False(splash.privacyPanel.activeSelf);
        Engine.Step(0.2f);
        Assert.True(splash.privacyPanel.activeSelf);
        splash.declinebtn();
        Assert.True(splash.okPanel.activeSelf);
        splash.okbtn();
        Assert.False(splash.okPanel.activeSelf);
        splash.OpenPrivacyUrl();
        Assert.Contains("Open URL: http://privacy.example/policy.html", Engine.log);
        // Nothing leaves the splash scene until acceptbtn, which saves privacy as 1 and loads
        // build index 1 on the next step; a later Host.Menu with that key set also ends in scene
        // 1.
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        splash.acceptbtn();
        Engine.Step(0.02f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1, PlayerPrefs.GetInt("privacy"));

        Host.Menu();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void menu_start_sets_up_ads_links_sound_and_returns_to_level_selection()
    {
        // The seeded ad flag asks for the menu interstitial, the two saved volumes are restored to
        // the listener, the music and its slider, and Coming_From_GP set to Yes opens level
        // selection and is then cleared.
        var menu = Host.Menu(() =>
        {
            PlayerPrefs.SetInt("ChartBoastPart", 1);
            PlayerPrefs.SetFloat("savedVolume", 0.4f);
            PlayerPrefs.SetFloat("savedMusicVolume", 0.3f);
            PlayerPrefs.SetString("Coming_From_GP", "Yes");
        });
        var music = GameplayTests.Source(0);
        Assert.True(menu.consoli.activeSelf);
        Assert.Equal("A driving and flying game.", menu.aboutUs_Text_UI.text);
        Assert.Equal("https://privacy.example/store1", menu.currentPrivacyLink);
        Assert.Equal("Privacy1", menu.privacyButton.GetComponent<Image>().sprite.name);
        Assert.All(menu.aboutUsDialoug_InteractiveButtons, b => Assert.True(b.activeSelf));
        Assert.Equal(1, Host.Count("Ad shown: banner"));
        Assert.Equal(1, Host.Count("Ad shown: interstitial 1"));
        Assert.True(menu.RemoveAdsButton.activeSelf);
        Assert.Equal("MainMenuMusic", music.clip.name);
        Assert.True(music.isPlaying);
        Assert.Equal(0.4f, AudioListener.volume);
        Assert.Equal(0.3f, music.volume);
        Assert.Equal(0.3f, menu.musicSilder_ref.value);
        Assert.True(menu.level_selection.activeSelf);
        Assert.Equal("", PlayerPrefs.GetString("Coming_From_GP"));
        Assert.True(menu.loadingScreenObject.activeSelf);
        // The loading screen is up at start and gone within two seconds.
        Engine.Step(2f);
        Assert.False(menu.loadingScreenObject.activeSelf);
    }

    [Fact]
    public void level_selection_plays_unlocked_levels_only()
    {
        var menu = Host.Menu(() => PlayerPrefs.SetInt("unlockLevel", 3));
        menu.playButton();
        Assert.False(menu.main_menu_screen.activeSelf);
        // With unlockLevel 3, level 4 is locked and choosing it stays in the menu scene.
        Assert.False(Locked(menu, 3));
        Assert.True(Locked(menu, 4));
        menu.PlayLevel(4);
        Engine.Step(0.02f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);

        // Escape from level selection returns to the main menu and spends the seeded flag on
        // interstitial 1; Escape on the main menu shows the exit ad.
        PlayerPrefs.SetInt("ChartBoastPart", 1);
        Engine.PressKey(KeyCode.Escape);
        Engine.Step(0.02f);
        Assert.True(menu.main_menu_screen.activeSelf);
        Assert.False(menu.level_selection.activeSelf);
        Assert.Equal(1, Host.Count("Ad shown: interstitial 1"));
        Engine.PressKey(KeyCode.Escape);
        Engine.Step(0.02f);
        Assert.Equal(1, Host.Count("Ad shown: exit"));
        menu.playButton();
        menu.backButton();
        Assert.True(menu.main_menu_screen.activeSelf);

        menu.playButton();
        // An unlocked level loads build index 2 with the chosen level number.
        menu.PlayLevel(3);
        Engine.Step(0.02f);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(3, Gameplay_Script_Handler.gsh.selectedLevel_Prefs);
    }

    [Fact]
    public void settings_set_quality_and_volumes()
    {
        var menu = Host.Menu();
        menu.settingsDialoug(true);
        Assert.True(menu.settings_Dialoug.activeSelf);
        // Choice 1 gives quality level 1 with no anti-aliasing and a green Low button; choice 3
        // gives level 5 with anti-aliasing 2 and a green High button; vSync stays 0 in both.
        menu.changeQuality_Settings(1);
        Assert.Equal((1, 0, 0), (QualitySettings.GetQualityLevel(), QualitySettings.vSyncCount, QualitySettings.antiAliasing));
        Assert.Equal(new[] { "LowGreen", "MediumRed", "HighRed" }, new[] { menu.lowGraphicsButton, menu.mediumGraphicsButton, menu.highGraphicsButton }.Select(i => i.sprite.name));
        menu.changeQuality_Settings(3);
        Assert.Equal((5, 0, 2), (QualitySettings.GetQualityLevel(), QualitySettings.vSyncCount, QualitySettings.antiAliasing));
        Assert.Equal(new[] { "LowRed", "MediumRed", "HighGreen" }, new[] { menu.lowGraphicsButton, menu.mediumGraphicsButton, menu.highGraphicsButton }.Select(i => i.sprite.name));

        var sound = SoundManager_Script._instance;
        // The sliders are set before the sound manager's handlers run, which apply and save 0.25
        // as the overall volume and 0.6 as the music volume.
        menu.volumeSilder_ref.value = 0.25f;
        sound.changeVolume();
        menu.musicSilder_ref.value = 0.6f;
        sound.changeMusic_Vol();
        Assert.Equal(0.25f, AudioListener.volume);
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("savedVolume"));
        Assert.Equal(0.6f, GameplayTests.Source(0).volume);
        Assert.Equal(0.6f, PlayerPrefs.GetFloat("savedMusicVolume"));
        menu.settingsDialoug(false);
        Assert.False(menu.settings_Dialoug.activeSelf);
    }

    [Fact]
    public void about_us_and_links_open_their_addresses()
    {
        var menu = Host.Menu();
        menu.aboutUsDialoug(true);
        Assert.True(menu.aboutUs_Dialoug.activeSelf);
        menu.aboutUsDialoug(false);
        Assert.False(menu.aboutUs_Dialoug.activeSelf);
        menu.visitFacebook();
        menu.visitYoutube();
        menu.visitTwitter();
        menu.visitGooglePlus();
        menu.privacyButton_Click();
        menu.rateUSButton();
        menu.moreAppsButton();
        // Substring(10) strips the ten-character prefix; the addresses must come in call order.
        var opened = Engine.log.Where(l => l.StartsWith("Open URL: ")).Select(l => l.Substring(10));
        Assert.Equal(new[] { "https://facebook.example/game", "https://youtube.example/game", "https://twitter.example/game",
            "https://plus.example/game", "https://privacy.example/store1", "https://store.example/rate", "https://store.example/more" }, opened);
    }

    [Fact]
    public void rewarded_videos_unlock_levels_and_give_coins()
    {
        // From 15, each rewarded video unlocks one more level; reaching 17 hides both the
        // unlock-all and rewarded buttons, and the menu's path gives no coins.
        var menu = Host.Menu(() => PlayerPrefs.SetInt("unlockLevel", 15));
        var store = MyStoreHandler.myStoreInstance;
        menu.playButton();
        menu.showRewardedAd();
        Assert.Equal(16, PlayerPrefs.GetInt("unlockLevel"));
        Assert.False(Locked(menu, 16));
        Assert.True(menu.unlockAllButton.activeSelf);
        menu.showRewardedAd();
        Assert.False(Locked(menu, 17));
        Assert.False(menu.unlockAllButton.activeSelf);
        Assert.False(menu.rewardedAdsButton.activeSelf);
        Assert.Equal(0, store.getTotalCoins());

        // The private flag inMyStoreRewardedAds is set by reflection to take the store's path,
        // where a rewarded video gives 250 coins.
        typeof(MyStoreHandler).GetField("inMyStoreRewardedAds", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(store, true);
        store.showRewardedAd();
        Assert.Equal(250, store.getTotalCoins());
    }

    [Fact]
    public void purchases_fail_unpaid_and_deliver_when_paid()
    {
        var menu = Host.Menu();
        var store = MyStoreHandler.myStoreInstance;
        var ids = menu.gssInApp.SKUS.Select(s => s.ID).ToArray();
        // Before any id is paid, Remove Ads is cancelled and changes nothing.
        menu.RemoveAdsButtonPressed();
        store.buyInApp(2);
        Assert.Contains(Engine.log, l => l.Contains("Remove Ads InApp Canceled"));
        Assert.True(menu.RemoveAdsButton.activeSelf);
        Assert.False(store.inAppSheet.activeSelf);
        Assert.Equal(0, store.getTotalCoins());

        // With SKUs 0, 1, 2, 3 and 5 paid, Remove Ads saves RemoveAds as 1, unlock-all opens all
        // 17 levels, SKUs 2 and 3 together add 6000 coins, SKU 5 sets Car0 to Car4, and restore
        // adds another 6000 for 12000.
        foreach (int i in new[] { 0, 1, 2, 3, 5 }) GSSInAppPurchases.paidIds.Add(ids[i]);
        menu.RemoveAdsButtonPressed();
        Assert.False(menu.RemoveAdsButton.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
        menu.unlockAllButtonPressed();
        Assert.Equal(17, PlayerPrefs.GetInt("unlockLevel"));
        Assert.False(Locked(menu, 17));
        store.buyInApp(2);
        store.buyInApp(3);
        Assert.Equal(6000, store.getTotalCoins());
        store.buyInApp(5);
        Assert.All(Enumerable.Range(0, 5), i => Assert.Equal(1, PlayerPrefs.GetInt("Car" + i)));
        store.RestoreButtonClick();
        Assert.Equal(12000, store.getTotalCoins());

        menu = Host.Menu();
        // SKU 6 unlocks up to level 10 and removes ads, hiding both the Remove Ads and unlock-all
        // buttons.
        GSSInAppPurchases.paidIds.Add(ids[6]);
        MyStoreHandler.myStoreInstance.buyInApp(6);
        Assert.Equal(10, PlayerPrefs.GetInt("unlockLevel"));
        Assert.False(Locked(menu, 10));
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
        Assert.False(menu.RemoveAdsButton.activeSelf);
        Assert.False(menu.unlockAllButton.activeSelf);
    }

    [Fact]
    public void coins_are_saved_rewarded_and_checked_against_costs()
    {
        Host.Menu();
        var store = MyStoreHandler.myStoreInstance;
        // With 1200 coins, product 1 is affordable and product 2 at 2500 is not; level 3 is worth
        // 400.
        store.setTotalCoins(1200);
        Assert.Equal(1200, store.getTotalCoins());
        Assert.Equal(400, store.assignCoinsPerLevel(3));
        Assert.Equal(2500, store.returnCostOfProduct(2));
        Assert.True(store.buyProduct(1));
        Assert.False(store.buyProduct(2));
    }

    [Fact]
    public void Rule_first_store_flag_wins_and_social_buttons_hide_when_off()
    {
        var menu = Host.Menu();
        menu.vitalStore = true;
        // Awake is run again by message so the changed vitalStore flag takes effect: store0's
        // privacy link and icon, and the about-us social buttons hidden.
        menu.gameObject.SendMessage("Awake", null);
        Assert.Equal("https://privacy.example/store0", menu.currentPrivacyLink);
        Assert.Equal("Privacy0", menu.privacyButton.GetComponent<Image>().sprite.name);
        Assert.All(menu.aboutUsDialoug_InteractiveButtons, b => Assert.False(b.activeSelf));
    }

    [Fact]
    public void Rule_unlock_count_is_clamped_to_the_level_buttons()
    {
        // 30 unlocked levels open only the 17 buttons there are and hide unlock-all.
        var menu = Host.Menu(() => PlayerPrefs.SetInt("unlockLevel", 30));
        menu.playButton();
        Assert.Equal(17, menu.level.Count(b => !b.transform.GetChild(1).gameObject.activeSelf));
        Assert.False(menu.unlockAllButton.activeSelf);
    }

    [Fact]
    public void Rule_main_menu_ad_shows_once_per_flag()
    {
        var menu = Host.Menu(() => PlayerPrefs.SetInt("ChartBoastPart", 1));
        menu.playButton();
        menu.backButton();
        Assert.Equal(1, Host.Count("Ad shown: interstitial 1"));
        // The flag is spent: it reads 0 after the one ad.
        Assert.Equal(0, PlayerPrefs.GetInt("ChartBoastPart"));
    }

    [Fact]
    public void Rule_removed_ads_stop_every_ad()
    {
        var menu = Host.Menu(() => PlayerPrefs.SetInt("unlockLevel", 4));
        GSSInAppPurchases.paidIds.Add(menu.gssInApp.SKUS[0].ID);
        menu.RemoveAdsButtonPressed();
        // The log is cleared after the purchase, so only the later menu, gameplay and return steps
        // are checked; Level no :4 shows the level did load.
        Engine.log.Clear();
        Engine.PressKey(KeyCode.Escape);
        Engine.Step(0.02f);
        menu.playButton();
        menu.PlayLevel(4);
        Engine.Step(0.04f);
        var gsh = Gameplay_Script_Handler.gsh;
        gsh.pause_game_play();
        Engine.Step(1f);
        gsh.level_complete_dailoug();
        Engine.Step(1f);
        gsh.home();
        Engine.Step(0.02f);
        Assert.Contains("Level no :4", Engine.log);
        Assert.DoesNotContain(Engine.log, l => l.StartsWith("Ad shown"));
        Assert.False(Menus_Script_Handler.msh.RemoveAdsButton.activeSelf);
    }

    [Fact]
    public void Rule_a_purchase_id_applies_every_sku_it_matches()
    {
        var menu = Host.Menu();
        var skus = menu.gssInApp.SKUS;
        // SKU 3 is given SKU 2's id, so one purchase of 2 delivers both packs, 6000 coins as in
        // the purchase test.
        skus[3].ID = skus[2].ID;
        GSSInAppPurchases.paidIds.Add(skus[2].ID);
        MyStoreHandler.myStoreInstance.buyInApp(2);
        Assert.Equal(6000, MyStoreHandler.myStoreInstance.getTotalCoins());
    }
}
