/*
 * Runs each scenario against the stub engine with xUnit. The constructor builds a fresh scene,
 * each test advances frames with Host.Run and presses buttons through SendMessage, and Dispose
 * removes every object. Engine, billing stub and constants are static and shared, so tests run one
 * at a time and Dispose resets the flags they change. Stored cash and Host.time carry over between
 * tests, so cash checks compare against a value read first, and delays count from the current
 * time.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs the scene as Unity would: the frames, and a button's message by SendMessage.
public class JobTests : IDisposable
{
    public JobTests()
    {
        // An earlier test can leave the static scene at Store or BuyCoin; this puts it back before
        // Build.
        Constant.Current_Scene = Constant.Scenes.Gameplay;
        Scene.Build();
    }

    public void Dispose()
    {
        Host.Clear();
        GoogleIAB.approved = false;
        GoogleIAB.supported = true;
        GoogleIAB.owned.Clear();
        // Passing the type makes SetField write the static field.
        Host.SetField(typeof(InAppHandler), "initialized", false);
        InAppHandler.areAdsDisabled = false;
        AdManager.AdsRemoved = false;
        // The showing property has a private setter, so hiding the banner is how it gets reset.
        AdManager.hideAdmob();
        Application.loadedLevelName = null;
        Constant.totalBullets = 0;
        Constant.isBulletsRefilled = false;
    }

    /// <summary>
    /// Find returns null for an inactive object, so pressing one throws NullReferenceException
    /// here.
    /// </summary>
    static void Press(string objectName, string message)
    {
        GameObject.Find(objectName).SendMessage(message);
    }

    static TextMesh Text(string objectName)
    {
        return GameObject.Find(objectName).GetComponent<TextMesh>();
    }

    [Fact]
    public void Launch_LoadsTheMainMenuAdditivelyAQuarterSecondLater()
    {
        // Checks both sides of the quarter-second delay; the main menu is loaded additively, so
        // Launcher still exists.
        Host.Run(0.2f);
        Assert.Null(Application.loadedLevelName);
        Host.Run(0.1f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("Launcher"));
    }

    [Theory]
    [InlineData("Offer1Selected", "cos.50cash", 50)]
    [InlineData("Offer2Selected", "cos.250cash", 250)]
    [InlineData("Offer3Selected", "cos.500cash", 500)]
    [InlineData("Offer4Selected", "cos.1000cash", 1000)]
    [InlineData("Offer5Selected", "cos.2500cash", 2500)]
    [InlineData("Offer6Selected", "cos.5000cash", 5000)]
    public void BuyCash_UnpaidChangesNothing_PaidIsConsumedCreditedAndShown(string offer, string sku, int cash)
    {
        // One frame lets every script run Start before the first press.
        Host.Run(Host.FrameTime);
        int before = PreferenceManager.GetCash();
        // While unapproved, the stub answers with purchaseFailedEvent, so cash must not change.
        Press("BuyCoinScreen", offer);
        Assert.Equal(before, PreferenceManager.GetCash());

        // Once approved, the sku must end up consumed rather than owned, with the new total shown
        // on both texts; for example, 10 stored cash plus the 250 offer must read "260".
        GoogleIAB.approved = true;
        Press("BuyCoinScreen", offer);
        Assert.Equal(before + cash, PreferenceManager.GetCash());
        Assert.DoesNotContain(sku, GoogleIAB.owned);
        Assert.Equal((before + cash).ToString(), Text("BuyCoinScreen").text);
        Assert.Equal((before + cash).ToString(), GameObject.Find("BuyCoinScreen").GetComponent<InAppScreenHandler>().containerCurrency.text);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BuyCoinScreen_ShowsTheCash_BackGoesToTheStoreWithTheBannerUnlessAdsAreRemoved(bool adsRemoved)
    {
        // Added before the first frame, so the screen's opening text must include it.
        PreferenceManager.addCash(10);
        AdManager.AdsRemoved = adsRemoved;
        Host.Run(Host.FrameTime);
        Assert.Equal(Constant.Scenes.BuyCoin, Constant.Current_Scene);
        Assert.Equal(PreferenceManager.GetCash().ToString(), Text("BuyCoinScreen").text);

        Press("BuyCoinScreen", "BackButtonPressed");
        Assert.Equal(Constant.Scenes.Store, Constant.Current_Scene);
        // Back must deactivate the coin screen and show the cash on the now-active main container.
        Assert.Null(GameObject.Find("BuyCoinScreen"));
        Assert.Equal(PreferenceManager.GetCash().ToString(), Text("MainContainer").text);
        Assert.Equal(!adsRemoved, AdMobBanner.showing);
    }

    [Fact]
    public void PauseMenu_HidesTheButtonsAndShowsScoreAndLevel_ResumeBringsTheButtonsBack()
    {
        Constant.totalScore = 1200;
        Host.Run(Host.FrameTime);
        Assert.Null(GameObject.Find("ButtonPause"));
        Assert.Null(GameObject.Find("btnHunter"));
        Assert.Equal("1200", Text("txtScore").text);
        Assert.Equal("1", Text("txtLevel").text);

        Constant.isGamePaused = true;
        Press("PauseMenu", "onResumePressed");
        Assert.NotNull(GameObject.Find("ButtonPause"));
        Assert.NotNull(GameObject.Find("btnHunter"));
        Assert.Null(GameObject.Find("PauseMenu"));
        Assert.False(Constant.isGamePaused);
        Assert.Equal(Constant.Scenes.Gameplay, Constant.Current_Scene);
    }

    [Theory]
    [InlineData("onBackPressed", "LevelSelect")]
    [InlineData("onRetryPressed", "ep1lvl1")]
    [InlineData("onResumePressedFromStore", "ep1lvl1")]
    public void PauseMenu_LoadsTheLevelAndKeepsOnlyTheInAppHandler(string button, string level)
    {
        Host.Run(Host.FrameTime);
        Press("PauseMenu", button);
        // The 1.5 seconds let any delayed load run. LoadLevel then removes every object not passed
        // to DontDestroyOnLoad, and InAppHandler must be the one kept.
        Host.Run(1.5f);
        Assert.Equal(level, Application.loadedLevelName);
        Assert.Null(GameObject.Find("PauseMenu"));
        Assert.NotNull(GameObject.Find("InAppHandler"));
    }

    [Fact]
    public void BillingStart_RestoresWhatIsOwnedOnce_RestorePurchaseQueriesAgain()
    {
        // These are owned before billing starts: the first frame must credit the 250 pack, consume
        // it and the refill, and leave only the no-ads product owned.
        GoogleIAB.owned.UnionWith(new[] { "cos.250cash", "cos.noads", "costd.bulletrefill" });
        int before = PreferenceManager.GetCash();
        Host.Run(Host.FrameTime);
        Assert.Equal(before + 250, PreferenceManager.GetCash());
        Assert.True(InAppHandler.areAdsDisabled);
        Assert.True(AdManager.AdsRemoved);
        Assert.Equal("x5", Text("txtBullets").text);
        Assert.Equal(new[] { "cos.noads" }, GoogleIAB.owned);

        GoogleIAB.owned.Add("cos.50cash");
        // A second initialize must not credit again, while restorePurchase queries again and
        // credits the newly owned 50, so 250 plus 50 gives before + 300.
        InAppHandler.initialize();
        Assert.Equal(before + 250, PreferenceManager.GetCash());
        Press("InAppHandler", "restorePurchase");
        Assert.Equal(before + 300, PreferenceManager.GetCash());
    }

    [Fact]
    public void BillingNotSupported_IsLoggedAndQueriesNothing()
    {
        GoogleIAB.supported = false;
        GoogleIAB.owned.Add("cos.noads");
        StringWriter log = new StringWriter();
        // Console output is captured to read the log. Afterwards stdout is reopened with AutoFlush
        // so later output is written at once.
        Console.SetOut(log);
        Host.Run(Host.FrameTime);
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.Contains("billingNotSupportedEvent: ", log.ToString());
        // Billing is unsupported, so the owned no-ads product must not take effect.
        Assert.False(InAppHandler.areAdsDisabled);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void RemoveAds_PaidOrAlreadyOwned_DisablesAdsAndHidesTheBanner(bool alreadyOwned)
    {
        Host.Run(Host.FrameTime);
        AdManager.showAdmob();
        // When the product is already owned, approval is off and the stub answers "Item Already
        // Owned" through purchaseFailedEvent; ads must still end up removed.
        GoogleIAB.approved = !alreadyOwned;
        if (alreadyOwned)
            GoogleIAB.owned.Add("cos.noads");
        Press("InAppHandler", "Purchase_AdRemoval");
        Assert.True(InAppHandler.areAdsDisabled);
        Assert.True(AdManager.AdsRemoved);
        Assert.False(AdMobBanner.showing);
    }

    [Fact]
    public void OpenStore_MovesTheCameraToTheStoreScreen()
    {
        Host.Run(Host.FrameTime);
        Press("InAppHandler", "OpenStore");
        Assert.Equal(Constant.Scenes.Store, Constant.Current_Scene);
        Assert.Equal(20, GameObject.Find("tk2dCamera").transform.position.x);
    }

    [Fact]
    public void Airstrike_PaidUnlocksTheAchievementResumesAndStrikesASecondLater_OnceOnly()
    {
        Host.Run(Host.FrameTime);
        GameObject pauseMenu = GameObject.Find("PauseMenu");
        GoogleIAB.approved = true;
        // With approval the airstrike is paid: the achievement must be reported at 100 and the
        // pause menu closed, and the strike must appear between 0.9 and 1.1 seconds later.
        pauseMenu.SendMessage("onAirStrikePressed");
        Assert.Equal(100.0, Social.reportedProgress["YOUR_ACHIEVEMENT_ID"]);
        Assert.Null(GameObject.Find("PauseMenu"));
        Host.Run(0.9f);
        Assert.Null(GameObject.Find("Airstrike"));
        Host.Run(0.2f);
        Assert.NotNull(GameObject.Find("Airstrike"));

        Social.reportedProgress.Clear();
        GoogleIAB.owned.Clear();
        // The kept reference is reactivated because Find no longer sees the menu. Approval is
        // still on, yet a second press must report nothing.
        pauseMenu.SetActive(true);
        pauseMenu.SendMessage("onAirStrikePressed");
        Assert.Empty(Social.reportedProgress);
    }

    [Fact]
    public void BulletRefill_PaidIsConsumedAndRefillsFiveBulletsThroughTheHud()
    {
        Host.Run(Host.FrameTime);
        PlayerControlScript player = GameObject.Find("topCenter").GetComponent<PlayerControlScript>();
        player.counterBullet = 3;
        // At 0.05 a frame, scale 1.5 needs about ten frames, well inside the 25 frames of the
        // 0.5-second run below.
        player.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        GoogleIAB.approved = true;
        // The refill must be consumed, set five bullets, reset the counter from 3 to 0 and close
        // the pause menu.
        Press("InAppHandler", "Purchase_RestoreBullets");
        Assert.Empty(GoogleIAB.owned);
        Assert.True(Constant.isBulletsRefilled);
        Assert.Equal(5, Constant.totalBullets);
        Assert.Equal("x5", Text("txtBullets").text);
        Assert.Equal(0, player.counterBullet);
        Assert.Null(GameObject.Find("PauseMenu"));
        Host.Run(0.5f);
        Assert.Equal(1f, player.transform.localScale.x);
    }

    [Fact]
    public void TestPurchase_IsConsumed()
    {
        // The test product is owned before start, and the cosumeAdTest message, as spelled, must
        // consume it.
        GoogleIAB.owned.Add("android.test.purchased");
        Host.Run(Host.FrameTime);
        Press("InAppHandler", "cosumeAdTest");
        Assert.Empty(GoogleIAB.owned);
    }
}
