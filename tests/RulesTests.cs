/*
 * Checks the Util helpers and the language tables directly, without starting the game host.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RulesTests
{
    [Fact]
    public void CountersAreOnWhenEven()
    {
        // Even counts give true, odd give false.
        Assert.True(Util.CheckPar(0));
        Assert.False(Util.CheckPar(3));
    }

    [Fact]
    public void SavedValuesAreReadBackAndMissingOnesAreZero()
    {
        PlayerPrefs.DeleteAll();
        Assert.Equal(0, Util.GetInfo("Easy Points"));
        // Negative values are stored and read back unchanged.
        Util.SaveInfo(-1, "lifes");
        Assert.Equal(-1, Util.GetInfo("lifes"));
    }

    [Fact]
    public void FormattedScoreBecomesItsDigits()
    {
        // Commas are dropped before parsing, and an empty string yields 0.
        Assert.Equal(1234, Util.StringToInt("1,234"));
        Assert.Equal(0, Util.StringToInt(""));
    }

    [Fact]
    public void EveryKeyTheControllerAsksForHasBothLanguages()
    {
        var manager = LanguageManager.Load();
        foreach (var language in new[] { Language.English, Language.Spanish })
        {
            manager.currentLanguage = language;
            foreach (var key in new[] { "hard", "medium", "easy", "credits", "record", "menu", "restart", "resume",
                "message", "seconds", "creditsMessage", "attack", "doubleJump", "noAds", "lifes", "kunais", "sign", "log",
                "share", "newRecord", "shareEnd" })
                Assert.False(string.IsNullOrEmpty(manager.GetString(key)));
        }
        // The loop leaves this manager in Spanish; a freshly loaded one must give a different
        // text.
        Assert.NotEqual(manager.GetString("sign"), LanguageManager.Load().GetString("sign"));
    }
}
