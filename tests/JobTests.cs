/*
 * Plays the game end to end through Host, which takes text commands (button names, "wait N" for
 * seconds of play, "hit A B" for a collision) and returns a log of the sounds, ads and service
 * calls made since it was last read. The constructor clears saved preferences, live objects, the
 * quit flag, time scale and the sign-in, leaderboard and purchase fakes, then starts the host, so
 * each test begins at the menu from the same state. Small helpers read UI texts, test whether
 * objects are shown, list spawned obstacles and items, and wait for a tag to appear.
 */
using System;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// Each test plays the game through the scene that example/ builds, as the start does.
public class JobTests
{
    /// <summary>
    /// Log of everything startup produced; the menu test reads it to see that the menu music began.
    /// </summary>
    readonly string start;

    /// <summary>
    /// All shared static state is reset before Host.Start because startup reads saved preferences
    /// and signs in; the later Changes call drains the startup log so that each Do returns only
    /// what its own commands caused.
    /// </summary>
    public JobTests()
    {
        PlayerPrefs.DeleteAll();
        Engine.Objects.Clear();
        Engine.Quit = false;
        Time.timeScale = 1f;
        PlayGamesPlatform.SignInAllowed = true;
        PlayGamesPlatform.Instance.Scores.Clear();
        UnityPurchasing.TestPays = false;
        UnityPurchasing.TestReceipts.Clear();
        Host.Start();
        start = Host.Changes();
    }

    /// <summary>
    /// Runs the commands in order, then returns the log of just those commands, since Changes hands
    /// back only what was added after the previous read.
    /// </summary>
    static string Do(params string[] commands)
    {
        foreach (var command in commands)
            Host.Do(command);
        return Host.Changes();
    }

    /// <summary>
    /// GameObject.Find gives null for a missing or inactive object, so Text throws on a hidden name
    /// while Shown returns false.
    /// </summary>
    static Text Text(string name) => GameObject.Find(name).GetComponent<Text>();
    static bool Shown(string name) => GameObject.Find(name) != null;
    static PlayerController Player => GameObject.Find("Player").GetComponent<PlayerController>();
    /// <summary>
    /// Tags of the live objects that carry an ObjectsController, i.e. the obstacles and items the
    /// spawner made.
    /// </summary>
    static string[] Spawned => Engine.Objects.Where(g => g.GetComponent<ObjectsController>() != null).Select(g => g.tag).ToArray();

    /// <summary>
    /// Steps one second at a time, at most 120 steps, until an object with the tag exists; if none
    /// appears it returns null and the caller's next member access throws.
    /// </summary>
    static GameObject Until(string tag)
    {
        for (int i = 0; i < 120 && GameObject.FindGameObjectWithTag(tag) == null; i++)
            Host.Do("wait 1");
        return GameObject.FindGameObjectWithTag(tag);
    }

    [Fact]
    public void MenuAtStartIsSignedInInEnglishWithMusic()
    {
        Assert.Contains("play musicMenu", start);
        Assert.Equal("Easy", Text("EasyModeText").text);
        Assert.Equal(Color.white, Text("EasyModeText").color);
        Assert.Equal(Environment.UserName, Text("PlayerName").text);
        Assert.Equal("Log out", Text("SignInText").text);
        Assert.Equal("soundEnabled", GameObject.Find("sound").GetComponent<Button>().image.overrideSprite.name);
    }

    [Fact]
    public void RecordsComeFromTheLeaderboardsOnANewDayElseFromTheSavedOnes()
    {
        PlayGamesPlatform.Instance.Scores["YOUR_EASY_LEADERBOARD_ID"] = 1042;
        // A saved day of 0 is taken as a stale day, so the menu reload shows the leaderboard's
        // 1042; the second reload falls on the same day and shows the saved 7 instead.
        Util.SaveInfo(0, "Day");
        Do("BackMenu");
        Assert.Equal("1042", Text("recordEasy").text);
        Util.SaveInfo(7, "Easy Points");
        Do("BackMenu");
        Assert.Equal("7", Text("recordEasy").text);
    }

    [Fact]
    public void SignOutThenSignIn()
    {
        // Sign toggles the session: while signed out the name shows "..." and the mode texts turn
        // black, the colour the refused sign-in test gets for a mode that will not start.
        Do("Sign");
        Assert.Equal("...", Text("PlayerName").text);
        Assert.Equal("Sign in", Text("SignInText").text);
        Assert.Equal(Color.black, Text("HardModeText").color);
        // The score is set before signing back in, so "9" proves the record is fetched at sign-in.
        PlayGamesPlatform.Instance.Scores["YOUR_HARD_LEADERBOARD_ID"] = 9;
        Do("Sign");
        Assert.Equal("Log out", Text("SignInText").text);
        Assert.Equal("9", Text("recordHard").text);
    }

    [Fact]
    public void SignInRefusedKeepsTheGameClosed()
    {
        // With sign-in refused both Sign presses fail and PlayEasy does nothing, so the menu stays
        // up.
        PlayGamesPlatform.SignInAllowed = false;
        Do("Sign", "Sign", "PlayEasy");
        Assert.Equal("Sign in", Text("SignInText").text);
        Assert.Equal(Color.black, Text("EasyModeText").color);
        Assert.True(Shown("uiMenu"));
    }

    [Fact]
    public void PlayEasyShowsTheGameWithoutTheCeil()
    {
        string shown = Do("PlayEasy");
        Assert.False(Shown("uiMenu"));
        Assert.True(Shown("uiGame") && Shown("publicity"));
        Assert.False(Shown("Ceil") || Shown("GroundGravity"));
        Assert.Equal("3", Text("health").text);
        Assert.Contains("play musicGame", shown);
        Assert.Contains("ads interstitial: YOUR_ADMOB_INTERSTITIAL_UNIT_ID", shown);
        // Thirty seconds of Easy spawning must leave nothing above y = 2, since Easy has no
        // ceiling to place objects on.
        Do("wait 30");
        Assert.DoesNotContain(Engine.Objects, g => g.GetComponent<ObjectsController>() != null && g.transform.position.y > 2);
    }

    [Fact]
    public void TheRunCountsSecondsAndObjectsComeFromTheRight()
    {
        // Five seconds of Hard give a score of 5, one point per second, while the background
        // texture has scrolled.
        Do("PlayHard", "wait 5");
        Assert.Equal("5", Text("score").text);
        Assert.True(GameObject.Find("background").GetComponent<RawImage>().uvRect.x > 0);
        // Until may add more seconds of play; the spike must have appeared at x 10 or less and
        // moved left over the next half second.
        var first = Until("spike");
        float x = first.transform.position.x;
        Do("wait 0.5");
        Assert.True(x <= 10 && first.transform.position.x < x);
    }

    [Theory]
    [InlineData("PlayEasy", 6)]
    [InlineData("PlayMedium", 8)]
    [InlineData("PlayHard", 12)]
    public void SpeedRampsFirstAfterTheDifficultysDelay(string play, int delay)
    {
        // Stops 0.2 s short of the delay, then crosses it by 0.2 s; for Easy, 5.8 s keeps time
        // scale 1 and 6.2 s gives 1.05, compared to three decimals.
        Do(play, "wait " + (delay - 0.2f));
        Assert.Equal(1f, Time.timeScale);
        Do("wait 0.4");
        Assert.Equal(1.05f, Time.timeScale, 3);
    }

    [Fact]
    public void EasyNeverSpawnsALastPrefabAndMediumSwapsForTheLongSword()
    {
        // Ninety seconds of Easy must never spawn "spike monster B" or "DoubleSword"; sixty of
        // Medium spawn "Sword" but neither "Health" nor "DoubleSword".
        Do("PlayEasy", "wait 90");
        Assert.DoesNotContain("spike monster B", Spawned);
        Assert.DoesNotContain("DoubleSword", Spawned);
        Do("BackMenu", "PlayMedium", "wait 60");
        Assert.Contains("Sword", Spawned);
        Assert.DoesNotContain("Health", Spawned);
        Assert.DoesNotContain("DoubleSword", Spawned);
    }

    [Fact]
    public void JumpsTwiceUntilItLands()
    {
        // Two jumps are allowed in the air, the third is silent, and touching Ground restores
        // them.
        Do("PlayEasy");
        Assert.Contains("play jumpAudio", Do("Jump"));
        Assert.True(GameObject.Find("Player").GetComponent<Rigidbody2D>().velocity.y > 0);
        Assert.Contains("play jumpAudio", Do("Jump"));
        Assert.DoesNotContain("jumpAudio", Do("Jump"));
        Assert.Contains("play jumpAudio", Do("hit Player Ground", "Jump"));
    }

    [Fact]
    public void KunaiFliesRightAndDestroysASlime()
    {
        Do("PlayHard");
        Until("Slime");
        // Slimes are counted before the attack so the kill shows as one fewer; kunais go 3, 2,
        // then 0 after two more attacks, and an attack with none makes no sound.
        int slimes = GameObject.FindGameObjectsWithTag("Slime").Length;
        Assert.Contains("play attackAudio", Do("Attack"));
        Assert.Equal("2", Text("kunais").text);
        var kunai = GameObject.FindGameObjectWithTag("KunaiAttack");
        float x = kunai.transform.position.x;
        Do("wait 0.1");
        Assert.True(kunai.transform.position.x > x);
        Assert.Contains("play impactMusic", Do("hit KunaiAttack Slime"));
        Assert.Equal(slimes - 1, GameObject.FindGameObjectsWithTag("Slime").Length);
        Do("Attack", "Attack");
        Assert.Equal("0", Text("kunais").text);
        Assert.DoesNotContain("attackAudio", Do("Attack"));
    }

    [Fact]
    public void ItemsAndObstaclesChangeTheCounts()
    {
        Do("PlayEasy");
        // Health pickup takes health from 3 to 4 and removes the item; Kunai pickup takes kunais
        // from 3 to 4; the spike then brings health from 4 back to 3.
        var health = Until("Health");
        Do("hit Player Health");
        Assert.Equal("4", Text("health").text);
        Assert.DoesNotContain(health, Engine.Objects);
        Until("Kunai");
        Do("hit Player Kunai");
        Assert.Equal("4", Text("kunais").text);
        Until("spike");
        Do("hit Player spike");
        Assert.Equal("3", Text("health").text);
    }

    [Fact]
    public void DeathWithANewBestSavesAndReportsIt()
    {
        // Twenty-six seconds build a score above the empty saved best, and health 1 makes the
        // single spike hit fatal.
        Do("PlayEasy", "wait 26");
        Player.Healths = 1;
        Until("spike");
        string shown = Do("hit Player spike");
        string score = Text("score").text;
        Assert.True(Shown("panelDead"));
        Assert.Equal(score, Text("finalScore").text);
        Assert.Equal("New record!", Text("BestScore").text);
        Assert.Equal(int.Parse(score), Util.GetInfo("Easy Points"));
        Assert.Equal(int.Parse(score), PlayGamesPlatform.Instance.Scores["YOUR_EASY_LEADERBOARD_ID"]);
        Assert.Contains("achievement YOUR_EASY_ACHIEVEMENT_1_ID", shown);
        Assert.Contains("I ran " + score + " m.", ShareAndRate.shareMessage);
        // Death clears spawned objects and spawning stays stopped for the next five seconds.
        Assert.Empty(Spawned);
        Do("wait 5");
        Assert.Empty(Spawned);
    }

    [Fact]
    public void DeathWithoutANewBestShowsTheBest()
    {
        // A saved best of 500 beats a two-second run; health set to 0 ends the game on the next
        // step without any leaderboard call or change to the saved best.
        Util.SaveInfo(500, "Medium Points");
        Do("PlayMedium", "wait 2");
        Player.Healths = 0;
        Assert.DoesNotContain("leaderboard", Do("wait 0.1"));
        Assert.Equal("Best: 500", Text("BestScore").text);
        Assert.Equal(500, Util.GetInfo("Medium Points"));
    }

    [Fact]
    public void PauseStopsTimeAndMusicThenGoesOn()
    {
        Do("PlayEasy", "wait 7");
        // Three paused seconds add nothing to the score of 7 and time scale stays 0.
        Assert.Contains("pause musicGame", Do("Pause", "wait 3"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("7", Text("score").text);
        Assert.True(Shown("panelMenu"));
        Assert.Contains("play musicGame", Do("Pause"));
        // Resuming restores 1.05, the ramp reached after Easy's six-second delay, not 1.
        Assert.Equal(1.05f, Time.timeScale, 3);
        // Muting while paused means the next resume starts no game music.
        Do("ChangeSound", "Pause");
        Assert.DoesNotContain("play musicGame", Do("Pause"));
    }

    [Fact]
    public void RestartBackToMenuAndExit()
    {
        // Restart keeps the Medium difficulty, stays in the playing state and resets the score to
        // 0.
        Do("PlayMedium", "wait 3", "Restart");
        var game = GameObject.Find("GameController").GetComponent<GameController>();
        Assert.Equal(GameDifficulty.Medium, game.gameDifficulty);
        Assert.Equal(GameState.Playing, game.gameState);
        Assert.Equal("0", Text("score").text);
        Do("BackMenu");
        Assert.True(Shown("uiMenu"));
        Assert.False(Shown("uiGame"));
        Do("Exit");
        Assert.True(Engine.Quit);
    }

    [Fact]
    public void SoundAndEffectsSwitchAndStaySaved()
    {
        // Both switches are saved: the menu reload does not restart music, both icons show
        // disabled, and the jump sound is still issued but muted.
        Assert.Contains("stop musicMenu", Do("ChangeSound"));
        Assert.Contains("stop click", Do("ChangeEffects"));
        Assert.DoesNotContain("musicMenu", Do("BackMenu"));
        Assert.Equal("soundDisabled", GameObject.Find("sound").GetComponent<Button>().image.overrideSprite.name);
        Assert.Equal("effectsDisabled", GameObject.Find("effects").GetComponent<Button>().image.overrideSprite.name);
        Assert.Contains("play jumpAudio (muted)", Do("PlayEasy", "Jump"));
    }

    [Fact]
    public void LanguageSwitchesAndStaysSaved()
    {
        // BackMenu reloads the menu, so the Spanish texts prove the choice was kept.
        Do("ChangeSpanish", "BackMenu");
        Assert.Equal("Fácil", Text("EasyModeText").text);
        Assert.Equal("Cerrar sesión", Text("SignInText").text);
        Do("ChangeEnglish");
        Assert.Equal("Easy", Text("EasyModeText").text);
    }

    [Fact]
    public void CreditsAndShopOpenAndClose()
    {
        // The argument opens or closes each panel; credits hide the main buttons.
        Do("CreditsClicked true");
        Assert.True(Shown("uiCredits"));
        Assert.False(Shown("Buttons"));
        Do("CreditsClicked false", "ShopSClicked true");
        Assert.False(Shown("uiCredits"));
        Assert.True(Shown("uiShop") && Shown("NoAds"));
        // With a "noads" receipt, reopening the shop hides the NoAds offer while MoreLifes stays.
        UnityPurchasing.TestReceipts.Add("noads");
        Do("ShopSClicked false", "BackMenu", "ShopSClicked true");
        Assert.False(Shown("NoAds"));
        Assert.True(Shown("MoreLifes"));
    }

    [Fact]
    public void UnpaidPurchaseGrantsNothing()
    {
        // With TestPays off the purchase fails, the saved "publicity" stays 0 and ads still show.
        Assert.Contains("OnPurchaseFailed", Do("NoAds"));
        Assert.Equal(0, Util.GetInfo("publicity"));
        Do("PlayEasy");
        Assert.True(Shown("publicity"));
    }

    [Fact]
    public void PaidPurchasesTakeEffectInTheNextGame()
    {
        // Paid items show only in the next game: health starts at 6 instead of 3, kunais at 9, and
        // no ad is shown.
        UnityPurchasing.TestPays = true;
        Do("NoAds", "MoreLifes", "MoreKunais", "BackMenu");
        Assert.Equal(-1, Util.GetInfo("lifes"));
        string shown = Do("PlayEasy");
        Assert.False(Shown("publicity"));
        Assert.DoesNotContain("ads", shown);
        Assert.Equal("6", Text("health").text);
        Assert.Equal("9", Text("kunais").text);
    }

    [Fact]
    public void LeaderboardsAndAchievementsOnlyWhenSignedIn()
    {
        // Startup is signed in, so both panels open; after Sign signs out neither call is made.
        Assert.Contains("leaderboards:", Do("RankingClicked"));
        Assert.Contains("achievements:", Do("TrophiesClicked"));
        string shown = Do("Sign", "RankingClicked", "TrophiesClicked");
        Assert.DoesNotContain("leaderboards:", shown);
        Assert.DoesNotContain("achievements:", shown);
    }

    [Fact]
    public void WebLinkAndShareAreHandedOn()
    {
        Assert.Contains("open https://example.org", Do("OpenWeb https://example.org"));
        Assert.Contains("share: " + ShareAndRate.shareMessage, Do("Share"));
    }
}
