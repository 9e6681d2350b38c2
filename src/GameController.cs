/*
 * Runs the end of a level for a bike game and reacts to static fail and complete events raised by
 * other scripts. A fail first shows a five-second countdown page and only then the full fail
 * screen, unless a rewarded video finished meanwhile. A completion banks the level's current
 * score, unlocks the next level, plays celebration effects and fills the summary texts. Each
 * level's score loses 100 per full fail, within half and all of its fixed value. The shared flag
 * isLevelCompleted stops any later fail or completion from running once either has started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using MyHelpers;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Bike;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    public static int TotalScore = 0;
    /// <summary>
    /// Base score for each of the 30 levels, indexed by SelectedLevel - 1, so levels run from 1 to
    /// 30.
    /// </summary>
    public static int[] fixedscores = new int[30] { 1000, 1500, 2000, 2500, 3000, 3500, 4000, 4500, 5000, 5500, 6000, 6500, 7000, 7500, 8000, 8500, 9000, 9500, 10000, 10500, 11000, 11500, 12000, 12500, 13000, 13500, 14000, 14500, 15000, 15500 };
    /// <summary>
    /// Score still on offer for each level; lowered by fails and reset to fixedscores on
    /// completion.
    /// </summary>
    public static int[] levelscores = new int[30] { 1000, 1500, 2000, 2500, 3000, 3500, 4000, 4500, 5000, 5500, 6000, 6500, 7000, 7500, 8000, 8500, 9000, 9500, 10000, 10500, 11000, 11500, 12000, 12500, 13000, 13500, 14000, 14500, 15000, 15500 };
    public static int starsCollected = 0;
    public static Vector3 savepoint = Vector3.one;

    public Levelfail levelFailRef;
    public GameObject prefailPg;
    public LevelComplte_BikeMaster lvlCompleteScriptRef;
    public Pause_BikeMaster pauseScriptRef;
    public Text[] summaryTxts;
    private int flips;
    private int LvlScore;
    public static GameController Instance;

    public static int totalFails = 0;
    public static bool isLevelFailed = false;
    public static bool IsFailedNow = false;
    public static bool Watchingvideo = false;
    public static string WonedReward = "0";
    public static bool isLevelCompleted = false;
    public Image ContimueTime_img;
    public delegate void LevelFail();
    public delegate void LevelComplete();
    public static event LevelFail levelFailEvent;
    public static event LevelComplete levelCompleteEvent;
    private bool isVideoRewarded;

    void Start()
    {
        WonedReward = "0";
        Instance = this;
        IsFailedNow = false;
    }

    void OnApplicationPause()
    {
    }


    /// <summary>
    /// The events are static, so this instance subscribes while enabled and unsubscribes in
    /// OnDisable. The end flags are also cleared so a new level can end again.
    /// </summary>
    void OnEnable()
    {
        levelFailEvent += levelFailed;
        levelCompleteEvent += levelCompleted;

        isLevelFailed = false;
        isLevelCompleted = false;
    }

    void OnDisable()
    {
        levelFailEvent -= levelFailed;
        levelCompleteEvent -= levelCompleted;
    }

    void MakeRealfail()
    {
        // A rewarded video that finished during the countdown sets isVideoRewarded, and then the fail
        // screen is skipped. The flag is cleared for the next fail.
        if (!isVideoRewarded)
        {
            MakeFullFail();

        }
        isVideoRewarded = false;
    }

    public void UpdateFill(float Val)
    {
        ContimueTime_img.fillAmount = Val;
    }
    /// <summary>
    /// IsFailedNow stops a second fail from restarting the countdown. The tween fills
    /// ContimueTime_img from 0 to 1 over five seconds through UpdateFill, and MakeRealfail runs
    /// when it ends.
    /// </summary>
    void levelFailed()
    {
        if (!IsFailedNow)
        {
            IsFailedNow = true;
            prefailPg.SetActive(true);

            iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "easetype", iTween.EaseType.linear, "time", 5, "onupdate", "UpdateFill"));
            this.Invoke("MakeRealfail", 5f);
        }
    }
    public void MakeFullFail()
    {
        Debug.Log("-- level failed " + LevelSelection_BikeMaster.SelectedLevel);
        prefailPg.SetActive(false);
        if (levelFailRef)
            levelFailRef.gameObject.SetActive(true);

        // Level 3 example: fixed 2000, after one fail 1900; repeated fails stop at the floor of
        // 1000.
        levelscores[LevelSelection_BikeMaster.SelectedLevel - 1] -= 100;
        levelscores[LevelSelection_BikeMaster.SelectedLevel - 1] = Mathf.Clamp(levelscores[LevelSelection_BikeMaster.SelectedLevel - 1], fixedscores[LevelSelection_BikeMaster.SelectedLevel - 1] / 2, fixedscores[LevelSelection_BikeMaster.SelectedLevel - 1]);

        isLevelFailed = true;
        totalFails++;
        // The fail count wraps back to 0 on reaching 15.
        if (totalFails >= 15)
        {
            totalFails = 0;
        }
        Invoke("StopSounds", 5f);
    }
    void StopSounds()
    {
        if (SoundManager.obj)
        {
            SoundManager.obj.StopBgM();
            SoundManager.obj.PlaySource1Clip(1, 0.5f);
            SoundManager.obj.stopBikeSound();
        }
    }

    void failRunActions()
    {
    }

    /// <summary>
    /// Ends the level as a loss without using the fail events or the countdown. StopCamera marks
    /// the level finished, so any later completion returns early.
    /// </summary>
    public void LevelFailed()
    {
        savepoint = Vector3.one;
        if (isLevelCompleted)
            return;
        if (SoundManager.obj)
        {
            SoundManager.obj.StopBgM();
            SoundManager.obj.PlaySource1Clip(0, 1);
        }

        if (SoundManager.obj)
            SoundManager.obj.PlaySource3Clip(0, 0, " no char sound");

        StopCamera();
        MultiPlayerFinish(false);

    }

    public void levelCompleted()
    {
        savepoint = Vector3.one;
        // Returns if the level already ended by a fail or completion. Otherwise StopCamera sets
        // the flag, so NotifyLevelFail no longer raises its event.
        if (isLevelCompleted)
            return;
        if (SoundManager.obj)
        {
            SoundManager.obj.StopBgM();
            SoundManager.obj.PlaySource1Clip(0, 1);
        }
        if (SoundManager.obj)
            SoundManager.obj.PlaySource3Clip(0, 0, " no char sound");

        StopCamera();
        // Multiplayer only opens the win panel, leaving scores and unlocks unchanged.
        if (Menu_BikeMaster.IsMultiPlayer)
        {
            MultiPlayerFinish(true);
            return;
        }
        Debug.Log("lvcompleted......");
        // Banks the reduced score before resetting it, e.g. level 3 after two fails adds 1800 to
        // the saved total and restores 2000.
        LvlScore = levelscores[LevelSelection_BikeMaster.SelectedLevel - 1];
        levelscores[LevelSelection_BikeMaster.SelectedLevel - 1] = fixedscores[LevelSelection_BikeMaster.SelectedLevel - 1];

        TotalScore = PlayerPrefManager.getIntVal(PlayerPrefManager.totalScore, 0);
        TotalScore += LvlScore;
        PlayerPrefManager.setIntVal(PlayerPrefManager.totalScore, TotalScore);

        lvlCompleteScriptRef.Invoke("Open", 1.5f);

        UnlockNextLevel();

        StartCoroutine(showLevelCompAnim());
        Debug.Log("--- totalLevelUnlocked" + PlayerPrefManager.getIntVal(PlayerPrefManager.levelsUnlocked, 1));
        DisplaySummary();

    }

    public void UnlockNextLevel()
    {
        // Worlds 1 and 2 keep their own unlock counter. Any other world uses the general counter.
        int UnlockedLevel = PlayerPrefManager.getIntVal(PlayerPrefManager.levelsUnlocked, 1);
        if (SelectWorld_BM.selectedWorld == 1)
            UnlockedLevel = PlayerPrefManager.getIntVal(PlayerPrefManager.levels_Wa_Unlocked, 1);
        else if (SelectWorld_BM.selectedWorld == 2)
            UnlockedLevel = PlayerPrefManager.getIntVal(PlayerPrefManager.levels_Wb_Unlocked, 1);

        // Only beating the highest unlocked level, outside a daily challenge, opens the next level
        // and pays 2000 coins. Replays keep the counter unchanged.
        if (UnlockedLevel == LevelSelection_BikeMaster.SelectedLevel && !DailyChallangePage_BM.isDailyChalLevelPlaying)
        {
            UnlockedLevel++;
            WonedReward = 2000 + string.Empty;
            StoreManager.AddCoins(2000, false);
        }
        Debug.Log("lvl unlocked" + UnlockedLevel);
        // The general counter is always written, so it also follows worlds 1 and 2.
        PlayerPrefManager.setIntVal(PlayerPrefManager.levelsUnlocked, UnlockedLevel);
        if (SelectWorld_BM.selectedWorld == 1)
        {
            PlayerPrefManager.setIntVal(PlayerPrefManager.levels_Wa_Unlocked, UnlockedLevel);

        }
        else if (SelectWorld_BM.selectedWorld == 2)
        {
            PlayerPrefManager.setIntVal(PlayerPrefManager.levels_Wb_Unlocked, UnlockedLevel);
        }
        if (DailyChallangePage_BM.isDailyChalLevelPlaying)
        {
            // A daily challenge shows 1000 as the reward text. No coins are added here.
            WonedReward = "1000";
        }
    }
    void RunActionsLC()
    {
    }

    private void DisplaySummary()
    {
        // summaryTxts needs at least three entries: level score, reward and saved total.
        summaryTxts[0].text = string.Empty + LvlScore;
        summaryTxts[1].text = string.Empty + WonedReward;
        summaryTxts[2].text = string.Empty + PlayerPrefManager.getIntVal(PlayerPrefManager.totalScore, 0);
        // The clamp only changes the value passed to the ad call; the saved total in
        // PlayerPrefManager stays as it is.
        TotalScore = Mathf.Clamp(TotalScore, 0, 100090);
        AdManager.instance.RunActions(AdManager.PageType.LC, LevelSelection_BikeMaster.SelectedLevel, TotalScore);
    }

    void StopCamera()
    {
        isLevelCompleted = true;
    }

    /// <summary>
    /// Other scripts call this to report a fail; it is skipped once the level has been marked
    /// finished.
    /// </summary>
    public static void NotifyLevelFail()
    {
        Debug.Log("Notifying level fail..");
        if (!isLevelCompleted)
            levelFailEvent();
    }

    private static Vector3 lcEffectsPos = Vector3.zero;
    public static void NotifyLevelComplete(Vector3 position)
    {
        // Stores the celebration point six units below the given position before raising the
        // event, so showLevelCompAnim reads the new value.
        lcEffectsPos = position + new Vector3(0, -6, 0);
        Debug.Log("pos to celebrate");
        levelCompleteEvent();
    }

    private float[] xOffsets = new float[] { 3, 1.5f, 0, 3, 1.5f, 0 };

    /// <summary>
    /// Places one effect three units left of and three above the point. Then three end effects
    /// follow half a second apart, shifted left by 3, 1.5 and 0.
    /// </summary>
    IEnumerator showLevelCompAnim()
    {
        GameObject eff = Instantiate(GameEffectsControler.instance.particleSystems[0]);
        eff.transform.position = lcEffectsPos - new Vector3(xOffsets[0], -3, 0);
        for(int i = 0;i<3; i++)
        {
            eff = Instantiate(GameEffectsControler.instance.EndParticleEffects[i]);
            eff.transform.position = lcEffectsPos - new Vector3(xOffsets[i], 0, 0);
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void moreGames()
    {
        AdManager.instance.ShowMoreGames();
    }

    /// <summary>
    /// Leaving to the menu clears the fail count, so it starts from 0 in the next session.
    /// </summary>
    public void GoHome()
    {
        loading.LoadTheLevel("2StuntmasterMenu");
        totalFails = 0;
    }

    #region Multi Player
    public void MultiPlayerFinish(bool isWin)
    {
        if (isWin)
            lvlCompleteScriptRef.Invoke("Open", 1.5f);
        else if (levelFailRef)
            levelFailRef.gameObject.SetActive(true);
    }
    #endregion


    /// <summary>
    /// Clears isVideoRewarded before showing the ad. A successful result sets it, so a pending
    /// MakeRealfail skips the full fail. Success also hides the fail panel and reloads the gameplay
    /// scene.
    /// </summary>
    public void watchVideoResume()
    {
        Watchingvideo = true;
        Debug.Log("<------Ad-----> ");
        isVideoRewarded = false;
        AdManager.instance.ShowRewardVideoWithCallback((bool result) =>
            {
                Debug.Log("Ad-----> " + result);
                if (result == true)
                {
                    isVideoRewarded = true;
                    if (levelFailRef)
                        levelFailRef.gameObject.SetActive(false);

                    loading.LoadTheLevel("1GamePlay");
                }
            });
        Debug.Log("<------Ad-----> " + isVideoRewarded);
    }

}
