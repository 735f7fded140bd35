/*
 * Exercises the menus: the character shop with coin and real-money buys, the store's product list,
 * the gift button and its countdown, the music and sound toggles, and skill lookup by character.
 * Each test starts from Play.Start with chosen saved data and taps buttons by object path and
 * method name. A tap that opens a confirm window is finished through Confirmed, which reads the
 * window's message and closes it. Store is the in-app purchase singleton. The test that fills its
 * product list and sets answersPaid clears them again in finally, so later tests see an empty
 * store that pays nothing.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static UM_InAppPurchaseManager Store { get { return SA_Singleton<UM_InAppPurchaseManager>.instance; } }

    /// <summary>
    /// Reads the message before confirming, because the window must be gone one frame after the
    /// confirm tap.
    /// </summary>
    static string Confirmed()
    {
        string message = Play.Text("ConfirmWindow(Clone)/Message");
        Play.Tap("ConfirmWindow(Clone)", "ConfirmButtonTapped");
        Play.Frames(1);
        Assert.True(GameObject.Find("ConfirmWindow(Clone)") == null);
        return message;
    }

    [Fact]
    public void ShopBrowsesSelectsAndBuysWithCoins()
    {
        Play.Start(coins: 150);
        // Tapping buy on the first shown character leaves it SELECTED, after which the buy button
        // refuses taps.
        Play.Tap("Shop", "BuyButtonTapped");
        Assert.Equal("SELECTED", Play.Text("Shop/MainPanel/BuyButton/Text"));
        Assert.Equal("BuyButton is turned off", GameScene.Tap("Shop", "BuyButtonTapped"));
        // Index 1 shows Choco, character 2, priced 100. Buying it takes 150 coins to 50, selects
        // it and updates the coin counter.
        Play.Tap("Shop", "REC_ScrollRectChangeToIndex", 1);
        Assert.Equal("Choco: Greater chance to see blackhole", Play.Text("Shop/MainPanel/Name"));
        Assert.Equal("100", Play.Text("Shop/MainPanel/BuyButton/Text"));
        Play.Tap("Shop", "BuyButtonTapped");
        Assert.Equal(50, Play.Data.coins);
        Assert.Equal(2, Play.Data.selectedChar);
        Assert.Equal("SELECTED", Play.Text("Shop/MainPanel/BuyButton/Text"));
        Assert.Equal("50", Play.Text("UI/CoinCount"));
        // Going back to index 0 offers SELECT for the owned character, and tapping it selects
        // character 0 again.
        Play.Tap("Shop", "REC_ScrollRectChangeToIndex", 0);
        Assert.Equal("SELECT", Play.Text("Shop/MainPanel/BuyButton/Text"));
        Play.Tap("Shop", "BuyButtonTapped");
        Assert.Equal(0, Play.Data.selectedChar);
        // Index 2 costs more than the 50 coins left. While the confirm window is open, a further
        // buy tap is blocked, and the window reports COINS_NOT_ENOUGH with no coins taken.
        Play.Tap("Shop", "REC_ScrollRectChangeToIndex", 2);
        Play.Tap("Shop", "BuyButtonTapped");
        Assert.Equal("ConfirmWindow(Clone) is open", GameScene.Tap("Shop", "BuyButtonTapped"));
        Assert.Equal("COINS_NOT_ENOUGH", Confirmed());
        Assert.Equal(50, Play.Data.coins);
        // After Engine.Reset the unlocked characters 0 and 2 are still in the saved data. A
        // restarted scene under the zh-CN culture shows Choco's localized name.
        Engine.Reset();
        Assert.Equal(new[] { 0, 2 }, Play.Data.charUnlocked);
        GameScene.Start();
        CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
        Play.Tap("Shop", "REC_ScrollRectChangeToIndex", 1);
        Assert.Equal("朱古力: Greater chance to see blackhole", Play.Text("Shop/MainPanel/Name"));
    }

    [Fact]
    public void RealMoneyBuysEndUnpaidWithTheLoadingWindowGone()
    {
        Play.Start(coins: 5000);
        // Index 18 is a real-money character whose button shows a dollar price instead of coins.
        Play.Tap("Shop", "REC_ScrollRectChangeToIndex", 18);
        Assert.Equal("Alien: ANTI BOOMS", Play.Text("Shop/MainPanel/Name"));
        Assert.Equal("$0.99", Play.Text("Shop/MainPanel/BuyButton/Text"));
        // With the store listing nothing and paying nothing, every real-money button ends in
        // BUY_FAILED and leaves no loading window behind.
        foreach (string button in new[] { "BuyButtonTapped", "NoAdsButtonTapped", "Coins1000ButtonTapped", "Coins2500ButtonTapped", "Coins5000ButtonTapped" })
        {
            Play.Tap("Shop", button);
            Assert.Equal("BUY_FAILED", Confirmed());
            Assert.True(GameObject.Find("LoadingWindow(Clone)") == null);
        }
        // Restore shows no window and grants nothing: coins, unlocked characters and noads all
        // stay as they were.
        Play.Tap("Shop", "RestoreButtonTapped");
        Play.Frames(1);
        Assert.True(GameObject.Find("LoadingWindow(Clone)") == null && GameObject.Find("ConfirmWindow(Clone)") == null);
        Assert.Equal(5000, Play.Data.coins);
        Assert.DoesNotContain(9, Play.Data.charUnlocked);
        Assert.False(Play.Data.noadsUnlocked);
    }

    [Fact]
    public void AStoreThatListsAndAnswersPaidSetsPricesNoAdsAndCoins()
    {
        Store.products.Add(new UM_InAppProduct { id = "1000coins", LocalizedPrice = "$0.99" });
        Store.answersPaid = true;
        try
        {
            Play.Start();
            Play.Frames(1);
            // The listed product's price appears in the 1000-coins label.
            Assert.Equal("1000COINS $0.99", Play.Text("Shop/MainPanel/Coins1000"));
            Play.Tap("Shop", "NoAdsButtonTapped");
            Assert.Equal("NOADS_UNLOCK_WORD", Confirmed());
            Assert.True(GameObject.Find("Shop/MainPanel/NoAdsDone") != null && GameObject.Find("Shop/MainPanel/NoAds") == null);
            Play.Tap("Shop", "Coins1000ButtonTapped");
            Assert.Equal("BUY_1000_WORD", Confirmed());
            Assert.Equal(1000, Play.Data.coins);
        }
        finally
        {
            Store.products.Clear();
            Store.answersPaid = false;
        }
        // With the store reset, TestGetMoney is expected to add 5000 to the 1000 bought, giving
        // 6000.
        Play.Tap("Shop", "TestGetMoney");
        Assert.Equal(6000, Play.Data.coins);
        Assert.False(Play.Data.noadsUnlocked);
    }

    [Fact]
    public void GiftButtonCountsDownAndTheGiftPageGrantsCoinsCountsThemUpAndCloses()
    {
        Play.Start();
        Play.Frames(1);
        Assert.True(GameObject.Find("UI/GiftButton/Gift") != null);
        Play.Tap("UI/GiftButton", "GiftButtonTapped");
        // The next gift is due 1800 s after the tap; one second of slack allows the clock to tick
        // between the tap and the read.
        Assert.InRange(Play.Data.nextGiftTime - ROHelper.MyTime(), 1799, 1800);
        Assert.True(GameObject.Find("UI/GiftButton/Gift") == null);
        Assert.Contains(Play.Text("UI/GiftButton/CountDown/Text"), new[] { "30:00", "29:59" });
        int next = Play.Data.nextGiftTime;
        // Once the gift is taken, its button is hidden, so a second tap cannot reach it.
        Assert.Equal("no button shown at UI/GiftButton calls GiftButtonTapped", GameScene.Tap("UI/GiftButton", "GiftButtonTapped"));
        // The open gift page blocks taps on the shop.
        Assert.Equal("GiftPage(Clone) is open", GameScene.Tap("Shop", "TestGetMoney"));
        Play.Tap("GiftPage(Clone)", "GiftTapped");
        int gain = Play.Data.coins;
        // Starting from 0 coins, the gift grants between 100 and 149.
        Assert.InRange(gain, 100, 149);
        // A second tap on the gift fails and changes neither coins nor the next gift time. Only
        // one gift page exists.
        Assert.NotNull(GameScene.Tap("GiftPage(Clone)", "GiftTapped"));
        Assert.Equal(gain, Play.Data.coins);
        Assert.Equal(next, Play.Data.nextGiftTime);
        Assert.Single(GameObject.Find("UI").GetComponentsInChildren<CGiftPage>());
        // After 3.2 s the reward window shows the amount and a base of 100, and the flying coin
        // has reached the coin counter. One second later both windows are gone.
        Play.Seconds(3.2f);
        Assert.Equal(string.Empty + gain, Play.Text("RewardWindow(Clone)/Amount"));
        Assert.Equal("Base:100", Play.Text("RewardWindow(Clone)/Base"));
        Assert.Equal(GameObject.Find("CoinCount").transform.position, GameObject.Find("FlyingCoin(Clone)").transform.position);
        Play.Seconds(1);
        Assert.True(GameObject.Find("GiftPage(Clone)") == null && GameObject.Find("RewardWindow(Clone)") == null);
        Assert.Equal(string.Empty + gain, Play.Text("UI/CoinCount"));
    }

    [Fact]
    public void GiftCountdownShowsMinutesAndSecondsUntilTheGiftIsBack()
    {
        Play.Start();
        Play.Frames(1);
        string[] seen = new string[3];
        // 125 s shows "2:05"; 3725 s shows "62:05", with minutes not wrapped into hours; 40 s
        // shows "0:40".
        int[] left = { 125, 3725, 40 };
        for (int i = 0; i < 3; i++)
        {
            int now = ROHelper.MyTime();
            Play.Data.nextGiftTime = now + left[i];
            GameObject.Find("UI/GiftButton").SendMessage("UpdateButtons");
            seen[i] = Play.Text("UI/GiftButton/CountDown/Text");
            // The clock must not have ticked during the step, so the shown countdown matches the
            // exact seconds set.
            Assert.Equal(now, ROHelper.MyTime());
        }
        Assert.Equal(new[] { "2:05", "62:05", "0:40" }, seen);
        // Once the gift time has passed, the gift shows again and the countdown is removed.
        Play.Data.nextGiftTime = ROHelper.MyTime() - 1;
        GameObject.Find("UI/GiftButton").SendMessage("UpdateButtons");
        Assert.True(GameObject.Find("UI/GiftButton/Gift") != null && GameObject.Find("UI/GiftButton/CountDown") == null);
    }

    [Fact]
    public void MusicAndSoundButtonsFlipTheSettingsVolumesAndIcons()
    {
        Play.Start();
        // Music off sets the music volume to 0 and shows the musicOff icon but leaves the listener
        // volume at 1. Sound off is what sets the listener volume to 0.
        Play.Tap("UI", "MusicButtonTapped");
        Assert.Equal(0f, Play.Game.musicSource.volume);
        Assert.Equal("musicOff", Play.Find<Image>("EfxPanel/MusicButton").sprite.name);
        Assert.Equal(1f, AudioListener.volume);
        Play.Tap("UI", "SoundButtonTapped");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("soundOff", Play.Find<Image>("EfxPanel/SoundButton").sprite.name);
        // Turning both back on restores the music volume to 0.3 and the listener volume to 1.
        Play.Tap("UI", "MusicButtonTapped");
        Play.Tap("UI", "SoundButtonTapped");
        Assert.Equal(0.3f, Play.Game.musicSource.volume);
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("soundOn", Play.Find<Image>("EfxPanel/SoundButton").sprite.name);
        // The music source ignores the listener volume, so the sound toggle never mutes music.
        Assert.True(Play.Game.musicSource.ignoreListenerVolume);
    }

    [Fact]
    public void SkillsComeFromTheSelectedCharacterAndDescribeThemselves()
    {
        // Character 15 has DOUBLE_COINS; character 22 has no skill, and the NONE skill's
        // description is empty.
        Play.Start(selectedChar: 15);
        Assert.Equal(CSpecialSkills.SkillType.DOUBLE_COINS, CSpecialSkills.getCurrentSkillType());
        Play.Data.selectedChar = 22;
        Assert.Equal(CSpecialSkills.SkillType.NONE, CSpecialSkills.getCurrentSkillType());
        Assert.Equal("Revive cheaper", CSpecialSkills.DescriptionForSkillType(CSpecialSkills.SkillType.CHEAPER_RELIFE));
        Assert.Equal("", CSpecialSkills.DescriptionForSkillType(CSpecialSkills.SkillType.NONE));
    }
}
