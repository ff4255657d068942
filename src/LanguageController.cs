/*
 * Holds every localized label and fills them from a LanguageManager in English or Spanish. The
 * language is a counter stored under "Language": each switch adds one, and Util.CheckPar of it
 * picks English when true and Spanish otherwise, also swapping the flag sprites. It builds
 * ShareAndRate.shareMessage as well. GameController calls NewRecord, SignInLogOut and
 * ChangeShareMessage on it, by message or directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageController : MonoBehaviour
{
    private LanguageManager languageManager;
    /// <summary>
    /// Loaded from storage in Start; only ChangeLanguage with save true advances and persists it.
    /// </summary>
    private int counterLanguage = 0;

    public Button english;
    public Sprite englishOn;
    public Sprite englishOff;
    public Button spanish;
    public Sprite spanishOn;
    public Sprite spanishOff;

    //MENU TEXTS
    public Text HardModeText;
    public Text MediumModeText;
    public Text EasyModeText;
    public Text CreditsText;
    public Text BestScore;

    //PAUSE TEXTS
    public Text MenuText;
    public Text RestartText;
    public Text ResumeText;

    //LOSE PANEL TEXTS
    public Text message;
    public Text seconds;
    public Text MenuText2;
    public Text RestartText2;

    //CREDITS TEXT
    public Text CreditsMessageText;

    //History TEXT
    public Text AttackText;
    public Text DoubleJumpText;

    //INTERACTIONS TEXT
    public Text SignInText;

    //SHOP
    public Text ShopText;
    public Text Shop2Text;
    public Text Shop3Text;

    // Use this for initialization
    void Start()
    {
        languageManager = LanguageManager.Load();

        counterLanguage = Util.GetInfo("Language");
        ChangeLanguage();
    }

    /// <summary>
    /// Switches only when the other language is active, so pressing the current flag leaves the
    /// counter unchanged.
    /// </summary>
    public void ChangeEnglish()
    {
        if (languageManager.currentLanguage == Language.Spanish)
            ChangeLanguage(true);
    }

    public void ChangeSpanish()
    {
        if (languageManager.currentLanguage == Language.English)
            ChangeLanguage(true);
    }

    /// <summary>
    /// With save false, as in Start, it only applies the stored counter. With save true it advances
    /// the counter first and writes it back after the texts are reloaded.
    /// </summary>
    public void ChangeLanguage(bool save = false)
    {
        if (save)
            counterLanguage += 1;

        bool change = Util.CheckPar(counterLanguage);

        languageManager.currentLanguage = change ? Language.English : Language.Spanish;
        english.image.overrideSprite = change ? englishOff : englishOn;
        spanish.image.overrideSprite = change ? spanishOn : spanishOff;

        LoadAllNewLanguage();

        if (save)
            Util.SaveInfo(counterLanguage, "Language");
    }

    /// <summary>
    /// Rewrites every label; the lose-panel menu and restart texts copy the pause-panel ones
    /// instead of being looked up again. BestScore gets only the record label, to which
    /// GameController.ManagePoints may append the stored best.
    /// </summary>
    public void LoadAllNewLanguage()
    {
        HardModeText.text = languageManager.GetString("hard");
        MediumModeText.text = languageManager.GetString("medium");
        EasyModeText.text = languageManager.GetString("easy");
        CreditsText.text = languageManager.GetString("credits");
        BestScore.text = languageManager.GetString("record");

        MenuText.text = languageManager.GetString("menu");
        RestartText.text = languageManager.GetString("restart");
        ResumeText.text = languageManager.GetString("resume");

        message.text = languageManager.GetString("message");
        seconds.text = languageManager.GetString("seconds");

        MenuText2.text = MenuText.text;
        RestartText2.text = RestartText.text;

        CreditsMessageText.text = languageManager.GetString("creditsMessage");

        AttackText.text = languageManager.GetString("attack");
        DoubleJumpText.text = languageManager.GetString("doubleJump");

        ShopText.text = languageManager.GetString("noAds");
        Shop2Text.text = languageManager.GetString("lifes");
        Shop3Text.text = languageManager.GetString("kunais");

        //INTERACTIONS
        SignInText.text = languageManager.GetString(
            GetComponent<GameController>().auth() ? "log" : "sign");

        // ChangeShareMessage replaces this when a run ends, adding the score.
        ShareAndRate.shareMessage = 
            languageManager.GetString("share") +
            "\nGravity Ninja Runner:\n" +
            "https://play.google.com/store/apps/details?id=com.veltanor.games.ninja";
    }

    public void NewRecord()
    {
        BestScore.text = languageManager.GetString("newRecord");
    }

    /// <summary>
    /// true means signed out, so the "sign" string is shown; false shows the "log" string.
    /// </summary>
    public void SignInLogOut(bool b)
    {
        SignInText.text = languageManager.GetString(b ? "sign" : "log");
    }

    public void ChangeShareMessage(string score)
    {
        ShareAndRate.shareMessage = languageManager.GetString("shareEnd") +
            " " + score + " m.\n" +
            languageManager.GetString("share") +
            "\nhttps://play.google.com/store/apps/details?id=com.veltanor.games.ninja\n" +
            "Gravity Ninja Runner.";
    }
}
