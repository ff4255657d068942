/*
 * Runs one scene as both main menu and play session, and sits on the same object as
 * LanguageController. Start signs in with Google Play Games, restores the sound settings and the
 * local or online records, and may jump straight into a difficulty named by the cross-scene
 * "Where" text. A Play variant sets up the UI, the music and a repeating Time.timeScale swing.
 * Update then scrolls the parallax layers, counts surviving seconds as the score and ends the run
 * at zero health. Dead freezes time, and ManagePoints compares the run with the stored record,
 * reporting new bests to leaderboards and achievements. Persistent values go through
 * Util.GetInfo/SaveInfo keys shared with IAPManager and LanguageController.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
using GooglePlayGames;

public class GameController : MonoBehaviour
{
    public RawImage background;
    public RawImage background2;
    public RawImage platformGround;
    public RawImage ceil;
    /// <summary>
    /// UV units scrolled per second, before each layer's factor in Parallax is applied.
    /// </summary>
    private float parallaxSpeed = 0.1f;

    public GameState gameState;
    public GameDifficulty gameDifficulty;

    public GameObject uiMenu;
    public GameObject uiGame;
    public GameObject menuButtons;
    public GameObject uiCredits;
    private bool paused;
    /// <summary>
    /// Time.timeScale captured when pausing, so resuming restores the current speed-up instead of
    /// resetting to 1.
    /// </summary>
    private float timeScaledBeforePause;
    public GameObject panelMenu;
    public GameObject panelDead;

    /// <summary>
    /// Each entry receives a StartGenerator message when a run begins; StartGenerator shows how a
    /// tag excludes some of them.
    /// </summary>
    public GameObject[] enemiesPlatformGeneratorController;

    /// <summary>
    /// Assigned in Play from the object tagged Player; Update reads its Healths to end the run.
    /// </summary>
    private PlayerController player;

    public Text health;
    public Text kunais;
    public Text score;
    public Text finalScore;
    /// <summary>
    /// Scaled seconds survived in the current run. Truncated to int, it is the displayed score and
    /// the value judged and reported as a record.
    /// </summary>
    private float time;

    private AudioSource[] audiosource; //0 MusicMenu, 1 Difficulty (efecto)
    public AudioSource[] AudioSource { get { return audiosource; } }

    public AudioClip musicGame;
    public AudioClip jumpAudio;
    public AudioClip dieAudio;
    public AudioClip attackAudio;
    public AudioClip itemHealthAudio;
    public AudioClip itemKunaiAudio;
    public AudioClip otherEnemy;

    /// <summary>
    /// Step by which GameTimeScale raises or lowers Time.timeScale on each tick.
    /// </summary>
    private float scaleIncr = 0.05f;
    /// <summary>
    /// True while GameTimeScale is in its slowing phase, going from the peak back down toward 1.
    /// </summary>
    private bool scaleLimit;
    /// <summary>
    /// Peak time scale; setTimeScale replaces it for each difficulty.
    /// </summary>
    private float scaleLimitF = 1.6f;

    //PERSONAL RECORDS
    public Text recordHard;
    public Text recordMedium;
    public Text recordEasy;

    //SOUND
    public Button sound;
    public Sprite soundEnabled;
    public Sprite soundDisabled;
    /// <summary>
    /// Incremented on every sound toggle and persisted under "Sound"; Util.CheckPar of it decides
    /// whether music is on.
    /// </summary>
    private int counter = 0;
    public int Counter { get { return counter; } }

    //EFFECTS
    public Button effects;
    public Sprite effectsEnabled;
    public Sprite effectsDisabled;
    /// <summary>
    /// Same scheme as counter, persisted under "Effects" and gating the click sound on audio source
    /// 1.
    /// </summary>
    private int counterEffects = 0;
    public int CounterEffects { get { return counterEffects; } }

    //GO TO
    private Text where;

    public GameObject LeaderBoard;
    public GameObject Trophies;
    public GameObject profile;
    public GameObject uiProfile;

    public Button Shop;
    public GameObject uiShop;
    public GameObject shop;

    public Button NoAds;
    public Button MoreLifes;
    public Button MoreKunais;

    public GameObject publicity;

    /// <summary>
    /// Resolves the tagged "Where" text and button group before Start reads them. Activates the
    /// Google Play Games platform so that Social calls route through it.
    /// </summary>
    void Awake()
    {
        where = GameObject.FindGameObjectWithTag("Where").GetComponent<Text>();
        menuButtons = GameObject.FindGameObjectWithTag("Buttons");
        PlayGamesPlatform.DebugLogEnabled = false;
        PlayGamesPlatform.Activate();
    }

    // Use this for initialization
    void Start()
    {
        // Only the day of the month is kept and compared. The value is saved before authentication
        // resolves, so a failed sign-in on a new day still marks that day as handled, and later
        // launches that day show local scores.
        int actual = int.Parse(DateTime.Now.ToString("dd"));
        bool newDay = actual != Util.GetInfo("Day");

        if (newDay)
            Util.SaveInfo(actual, "Day");

        // Black marks the signed-out look until the authentication callback picks the color.
        SetColors(Color.black);
        profile.SetActive(true);

        // Runs when sign-in resolves. On a new day with success it pulls each leaderboard's player
        // score into local storage. On failure it falls back to the local scores, the "..." name
        // and the signed-out look.
        Social.localUser.Authenticate((bool success) =>
        {
            if (newDay && success)
            {
                LoadPersonalRecords(recordEasy, "YOUR_EASY_LEADERBOARD_ID", "Easy Points");
                LoadPersonalRecords(recordMedium, "YOUR_MEDIUM_LEADERBOARD_ID", "Medium Points");
                LoadPersonalRecords(recordHard, "YOUR_HARD_LEADERBOARD_ID", "Hard Points");
                SetColors(Color.white);
            }

            if (success)
            {
                PlayerName(Social.localUser.userName);
                gameObject.GetComponent<LanguageController>().SendMessage("SignInLogOut", false);
                SetColors(Color.white);
            }
            else
            {
                PlayerName();
                gameObject.GetComponent<LanguageController>().SendMessage("SignInLogOut", true);
                SetColors(Color.black);
                SetLocalsScore();
            }
        }
        );

        // Local scores are shown at once, unless a new day will replace them from the
        // leaderboards.
        if (!newDay)
            SetLocalsScore();

        audiosource = GetComponents<AudioSource>();

        counter = Util.GetInfo("Sound");
        counterEffects = Util.GetInfo("Effects");

        // Restores the button sprites from the stored counters; only music autostarts here, while
        // effects play on demand in executeEffect.
        bool change = Util.CheckPar(counter);
        sound.image.overrideSprite = change ? soundEnabled : soundDisabled;
        if (change)
            audiosource[0].Play();

        change = Util.CheckPar(counterEffects);
        effects.image.overrideSprite = change ? effectsEnabled : effectsDisabled;

        // A "1", "2" or "3" written by Restart before the scene reload starts that difficulty
        // directly; "0" from BackMenu, or any other text, stays on the menu. The Play methods
        // still require sign-in.
        switch (where.text)
        {
            case "1":
                PlayEasy();
                break;
            case "2":
                PlayMedium();
                break;
            case "3":
                PlayHard();
                break;
        }
    }

    /// <summary>
    /// Shows the stored per-difficulty records whenever online records are not fetched.
    /// </summary>
    private void SetLocalsScore()
    {
        recordHard.text = Util.GetInfo("Hard Points").ToString();
        recordMedium.text = Util.GetInfo("Medium Points").ToString();
        recordEasy.text = Util.GetInfo("Easy Points").ToString();
    }

    // Update is called once per frame
    void Update()
    {
        // The score grows with scaled deltaTime, so a higher Time.timeScale makes it rise faster;
        // for example, at timeScale 1.5 one real second adds 1.5.
        if (gameState == GameState.Playing)
        {
            Parallax();
            
            time += Time.deltaTime;
            score.text = ((int)time).ToString();

            // Reaching zero health flips the state to Ended on this frame, which lets the block
            // below run.
            if (player.Healths <= 0)
            {
                gameState = GameState.Ended;
                health.text = "0";
            }
        }

        // Runs on every frame after death: it cancels further time-scale ticks and sends the die
        // state to the player.
        if (gameState == GameState.Ended && player.Healths <= 0)
        {
            CancelInvoke("GameTimeScale");
            player.SendMessage("UpdateState", "PlayerDie");
        }
    }

    private void Parallax()
    {
        moveParallax(background, 1);
        moveParallax(background2, 2);
        moveParallax(platformGround, -.5f);
        moveParallax(ceil, -.5f);
    }

    /// <summary>
    /// Shifts only the horizontal UV offset. With parallaxSpeed 0.1 and a 1/60 s frame, factor 2
    /// adds about 0.0033 per frame and factor -0.5 moves about 0.0008 the other way.
    /// </summary>
    private void moveParallax(RawImage rw, float v = 1f)
    {
        float x = parallaxSpeed * Time.deltaTime;
        rw.uvRect = new Rect(rw.uvRect.x + x * v, 0, 1, 1f);
    }

    /// <summary>
    /// Plays the click on channel 1 only when the effects counter says effects are on.
    /// </summary>
    private void executeEffect()
    {
        if (Util.CheckPar(counterEffects))
            audiosource[1].Play();
    }

    public void CreditsClicked(bool show)
    {
        menuButtons.SetActive(!show);
        uiProfile.SetActive(!show);
        uiCredits.SetActive(show);

        executeEffect();
    }

    /// <summary>
    /// Hides the menu, profile, leaderboard and shop button while the shop panel shows. IAPManager
    /// stores -1 under a product's key once it is owned, so each buy button appears only for
    /// products not yet bought.
    /// </summary>
    public void ShopSClicked(bool show)
    {
        menuButtons.SetActive(!show);
        uiProfile.SetActive(!show);
        LeaderBoard.SetActive(!show);
        Shop.gameObject.SetActive(!show);
        uiShop.SetActive(show);
        if (show)
        {
            NoAds.gameObject.SetActive(Util.GetInfo("publicity") >= 0);
            MoreLifes.gameObject.SetActive(Util.GetInfo("lifes") >= 0);
            MoreKunais.gameObject.SetActive(Util.GetInfo("kunais") >= 0);
        }
        
        executeEffect();
    }

    /// <summary>
    /// The leaderboard and achievement screens open only when signed in; otherwise the click does
    /// nothing.
    /// </summary>
    public void RankingClicked()
    {
        if (auth())
            Social.Active.ShowLeaderboardUI();
    }

    public void TrophiesClicked()
    {
        if (auth())
            Social.Active.ShowAchievementsUI();
    }

    /// <summary>
    /// Starts the repeating GameTimeScale calls: the first comes after 6, 8 or 12 seconds for Easy,
    /// Medium or Hard. The repeat interval is chosen once as that delay minus 0 to 3; for example,
    /// Hard repeats every 9 to 12 seconds and peaks at 1.7. Invoke timing follows scaled time, so
    /// ticks stop while paused at timeScale 0.
    /// </summary>
    private void setTimeScale()
    {
        float delay = gameDifficulty == GameDifficulty.Easy ? 6f :
           gameDifficulty == GameDifficulty.Medium ? 8f : 12f;
        scaleLimitF = gameDifficulty == GameDifficulty.Easy ? 1.6f :
           gameDifficulty == GameDifficulty.Medium ? 2.1f : 1.7f;
        InvokeRepeating("GameTimeScale", delay, delay - UnityEngine.Random.Range(0f, 3f));
    }

    /// <summary>
    /// Time.timeScale climbs by 0.05 per tick up to the peak, then falls by 0.05 per tick until it
    /// reaches about 1, and repeats. For Easy, starting from 1, about twelve ticks reach 1.6. The
    /// next tick drops it to 1.55 and sets scaleLimit. Later ticks step down until about 1, where
    /// that last step is undone and the climb restarts.
    /// </summary>
    void GameTimeScale()
    {
        if (!scaleLimit && Time.timeScale >= scaleLimitF)
        {
            Time.timeScale -= scaleIncr;
            scaleLimit = true;
        }
        else if (scaleLimit && Time.timeScale < scaleLimitF)
        {
            Time.timeScale -= scaleIncr;
            if (Time.timeScale <= 1f)
            {
                scaleLimit = !scaleLimit;
                Time.timeScale += scaleIncr;
            }
        }
        else Time.timeScale += scaleIncr;
    }

    /// <summary>
    /// Sends StartGenerator to every generator whose tag differs from the argument. An empty tag
    /// therefore starts all of them, while Easy passes "GeneratorCeil" to leave that generator off.
    /// </summary>
    private void StartGenerator(string tag = "")
    {
        for (int k = 0; k < enemiesPlatformGeneratorController.Length; k++)
        {
            if (enemiesPlatformGeneratorController[k].tag != tag)
                enemiesPlatformGeneratorController[k].SendMessage("StartGenerator");
        }
    }

    /// <summary>
    /// Shared setup for every difficulty. gameDifficulty must already be set, since setTimeScale
    /// reads it.
    /// </summary>
    private void Play()
    {
        gameState = GameState.Playing;
        uiMenu.SetActive(false);
        uiGame.SetActive(true);

        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        player.SendMessage("SetSound");
        health.text = "" + player.Healths;

        setTimeScale();

        // Menu music is stopped in any case and replaced by the game track only when sound is on.
        audiosource[0].Stop();
        if (Util.CheckPar(counter))
        {
            audiosource[0].clip = musicGame;
            audiosource[0].Play();
        }
        // The ad object is shown unless the no-ads purchase has stored -1.
        if (Util.GetInfo("publicity") >= 0)
            publicity.SetActive(true);

        player.SetMoreLifes();
        player.SetMoreKunais();
    }

    public void DisableMenuGame()
    {
        uiGame.SetActive(false);
    }

    public void PlayHard()
    {
        if (auth())
            Hard();
    }

    void Hard()
    {
        gameDifficulty = GameDifficulty.Hard;
        Play();
        StartGenerator(""); 
    }

    public void PlayMedium()
    {
        if(auth())
            Medium();
    }

    void Medium()
    {
        gameDifficulty = GameDifficulty.Medium;
        Play();
        StartGenerator(""); 
    }

    public void PlayEasy()
    {
        if (auth())
            Easy();
    }

    /// <summary>
    /// Easy also deactivates the objects tagged Ceil and GroundGravity after the generators start,
    /// so this mode plays without them.
    /// </summary>
    private void Easy()
    {
        gameDifficulty = GameDifficulty.Easy;
        Play();
        StartGenerator("GeneratorCeil");
        GameObject.FindGameObjectWithTag("Ceil").SetActive(false);
        GameObject.FindGameObjectWithTag("GroundGravity").SetActive(false);
    }

    /// <summary>
    /// finalScore copies the displayed whole seconds for the share message, and ManagePoints judges
    /// the record from time. Only then does timeScale 0 freeze play, which also stops deltaTime
    /// from advancing time.
    /// </summary>
    public void Dead()
    {
        finalScore.text = score.text;
        GetComponent<LanguageController>().ChangeShareMessage(finalScore.text);
        ManagePoints();
        uiGame.SetActive(false);
        panelDead.SetActive(true);
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Toggles pause. The state becomes Stoped so Update stops scoring. The current timeScale is
    /// saved on pausing so resuming restores the speed-up, and music resumes only if sound is on.
    /// </summary>
    public void Pause()
    {
        gameState = paused ? GameState.Playing : GameState.Stoped;
        paused = !paused;
        panelMenu.SetActive(paused);
        if (paused)
        {
            audiosource[0].Pause();
            timeScaledBeforePause = Time.timeScale;
        }
        else if (Util.CheckPar(counter))
        {
            audiosource[0].Play();
        }
        Time.timeScale = paused ? 0f : timeScaledBeforePause;
    }

    /// <summary>
    /// Writes "0" so Start in the reloaded scene stays on the menu. Resets the timeScale that Dead
    /// or Pause may have left at 0.
    /// </summary>
    public void BackMenu()
    {
        where.text = "0";
        SceneManager.LoadScene("Game");
        Time.timeScale = 1f;
    }

    /// <summary>
    /// LoadScene completes on a later frame, so the difficulty code written after BackMenu still
    /// reaches the new scene's Start. Passing the Text to DontDestroyOnLoad keeps its object across
    /// the load.
    /// </summary>
    public void Restart()
    {
        BackMenu();
        switch (gameDifficulty)
        {
            case GameDifficulty.Easy:
                where.text = "1";
                break;
            case GameDifficulty.Medium:
                where.text = "2";
                break;
            case GameDifficulty.Hard:
                where.text = "3";
                break;
        }
        DontDestroyOnLoad(where);
    }

    public void Exit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Each press adds one to the counter; Change derives the new on/off state from it and persists
    /// it.
    /// </summary>
    public void ChangeSound()
    {
        counter += 1;
        Change(counter, sound, 0, "Sound");
    }

    public void ChangeEffects()
    {
        counterEffects += 1;
        Change(counterEffects, effects, 1, "Effects");
    }

    /// <summary>
    /// index selects both the audio source and the sprite pair: 0 is music with the sound sprites,
    /// 1 is the effects channel with the effects sprites, chosen through Util.CheckPar(index).
    /// Enabling plays that source, so turning effects on gives an audible click.
    /// </summary>
    private void Change(int c, Button b, int index, string nameSave)
    {
        bool change = Util.CheckPar(c);
        bool isSound = Util.CheckPar(index);
        b.image.overrideSprite = change ? isSound ? soundEnabled : effectsEnabled : isSound ?
            soundDisabled : effectsDisabled;

        if (change)
            audiosource[index].Play();
        else
            audiosource[index].Stop();

        Util.SaveInfo(c, nameSave);
    }

    public void OpenWeb(string url)
    {
        Application.OpenURL(url);
    }

    /// <summary>
    /// LanguageController also reads this to choose the sign-in label.
    /// </summary>
    public bool auth()
    {
        return Social.localUser.authenticated;
    }

    /// <summary>
    /// Acts as a toggle. When signed in, it signs out and restores the "..." name, the sign-in
    /// label and black colors. Otherwise it starts sign-in, and on success refreshes the name, the
    /// label and all three records from the leaderboards.
    /// </summary>
    public void Sign()
    {
        if (auth())
        {
            PlayGamesPlatform.Instance.SignOut();
            PlayerName();
            GetComponent<LanguageController>().SendMessage("SignInLogOut", true);
            SetColors(Color.black);
        }
        else
        {
            Social.localUser.Authenticate((bool success) => {
                if (success)
                {
                    PlayerName(Social.localUser.userName);
                    GetComponent<LanguageController>().SendMessage("SignInLogOut", false);
                    LoadPersonalRecords(recordEasy, "YOUR_EASY_LEADERBOARD_ID", "Easy Points");
                    LoadPersonalRecords(recordMedium, "YOUR_MEDIUM_LEADERBOARD_ID", "Medium Points");
                    LoadPersonalRecords(recordHard, "YOUR_HARD_LEADERBOARD_ID", "Hard Points");
                    SetColors(Color.white);
                }
                else
                    SetColors(Color.black);
            });
        }
    }

    /// <summary>
    /// Writes to the object named PlayerName; "..." is shown when no user is signed in.
    /// </summary>
    private void PlayerName(string name = "...")
    {
        GameObject.Find("PlayerName").GetComponent<Text>().text = name;
    }

    /// <summary>
    /// White marks the signed-in look and black the signed-out one, applied to the shop,
    /// leaderboard and trophy icons and the three mode labels.
    /// </summary>
    private void SetColors(Color c)
    {
        shop.GetComponent<SpriteRenderer>().color = c;
        LeaderBoard.GetComponent<SpriteRenderer>().color = c;
        Trophies.GetComponent<SpriteRenderer>().color = c;
        GetComponent<LanguageController>().EasyModeText.color = c;
        GetComponent<LanguageController>().MediumModeText.color = c;
        GetComponent<LanguageController>().HardModeText.color = c;
    }

    /// <summary>
    /// Requests one player-centered, all-time public entry. The formatted score is parsed with
    /// Util.StringToInt, saved under the mode key and read back, so the label shows exactly what
    /// storage now holds. This replaces the local record with the leaderboard value.
    /// </summary>
    private void LoadPersonalRecords(Text t, string id, string mode)
    {
        PlayGamesPlatform.Instance.LoadScores(
            id,
            GooglePlayGames.BasicApi.LeaderboardStart.PlayerCentered,
            1, 
            GooglePlayGames.BasicApi.LeaderboardCollection.Public,
            GooglePlayGames.BasicApi.LeaderboardTimeSpan.AllTime, (data) =>
            {
                t.text = "" + data.PlayerScore.formattedValue;
                Util.SaveInfo(Util.StringToInt(t.text), mode);
                t.text = Util.GetInfo(mode).ToString();
            });
    }

    /// <summary>
    /// A run counts as a new record only when its whole seconds strictly exceed the stored value;
    /// for example, with 40 stored, a 40.9 s run is not a record. Otherwise the stored best is
    /// appended to the BestScore label, which LanguageController filled with the record text.
    /// </summary>
    public void ManagePoints()
    {
        string m = gameDifficulty == GameDifficulty.Easy ? "Easy Points" : 
            gameDifficulty == GameDifficulty.Medium ? "Medium Points" : "Hard Points";

        int points = Util.GetInfo(m);
        if ((int)time > points)
        {
            GetComponent<LanguageController>().SendMessage("NewRecord");

            switch (gameDifficulty)
            {
                case GameDifficulty.Easy:
                    PointsRankingGooglePlay("YOUR_EASY_LEADERBOARD_ID");
                    TrophiesRankingGooglePlay(
                        "YOUR_EASY_ACHIEVEMENT_1_ID", "YOUR_EASY_ACHIEVEMENT_2_ID", "YOUR_EASY_ACHIEVEMENT_3_ID");
                    break;
                case GameDifficulty.Medium:
                    PointsRankingGooglePlay("YOUR_MEDIUM_LEADERBOARD_ID");
                    TrophiesRankingGooglePlay(
                        "YOUR_MEDIUM_ACHIEVEMENT_1_ID", "YOUR_MEDIUM_ACHIEVEMENT_2_ID", "YOUR_MEDIUM_ACHIEVEMENT_3_ID");
                    break;
                case GameDifficulty.Hard:
                    PointsRankingGooglePlay("YOUR_HARD_LEADERBOARD_ID");
                    TrophiesRankingGooglePlay(
                        "YOUR_HARD_ACHIEVEMENT_1_ID", "YOUR_HARD_ACHIEVEMENT_2_ID", "YOUR_HARD_ACHIEVEMENT_3_ID");
                    break;
            }

            // The local best is written only on this branch, so this method never lowers a stored
            // record.
            Util.SaveInfo((int)time, m);
        }
        else
        {
            GetComponent<LanguageController>().BestScore.text
                = GetComponent<LanguageController>().BestScore.text + points.ToString();
        }
    }

    /// <summary>
    /// Submits the run's whole seconds; the result callback is ignored.
    /// </summary>
    private void PointsRankingGooglePlay(string id)
    {
        Social.ReportScore((int)time, id, (success) => { });
    }

    /// <summary>
    /// Reached only for new records. Each threshold is compared with the unrounded time and must be
    /// strictly exceeded, so several achievements can unlock at once; for example, 80.2 s unlocks
    /// levels 1, 2 and 3. Progress 100 marks each one as complete.
    /// </summary>
    private void TrophiesRankingGooglePlay(string id1, string id2, string id3)
    {
        //TROPHY PROGRESS LOGIC
        //lvl1(25), lvl2(50), lvl3(75), lvl4(100), lvl5(125), lvl6(150), lvl7(300), lvl8(500)

        //1st trophy (lvl1)
        if (time > 25)
            Social.ReportProgress(id1, 100, (success) => { });

        //2nd trophy (lvl2)
        if(time > 50)
            Social.ReportProgress("YOUR_LVL2_ACHIEVEMENT_ID", 100, (success) => { });

        //3nd trophy (lvl3)
        if (time > 75)
            Social.ReportProgress(id2, 100, (success) => { });

        //4th trophy (lvl4)
        if (time > 100)
            Social.ReportProgress("YOUR_LVL4_ACHIEVEMENT_ID", 100, (success) => { });

        //5th trophy (lvl5)
        if (time > 125)
            Social.ReportProgress(id3, 100, (success) => { });

        //6th trophy (lvl6)
        if (time > 150)
            Social.ReportProgress("YOUR_LVL6_ACHIEVEMENT_ID", 100, (success) => { });

        //7th trophy (lvl7)
        if (time > 300)
            Social.ReportProgress("YOUR_LVL7_ACHIEVEMENT_ID", 100, (success) => { });

        //8th trophy (lvl8)
        if (time > 500)
            Social.ReportProgress("YOUR_LVL8_ACHIEVEMENT_ID", 100, (success) => { });
    }
}
