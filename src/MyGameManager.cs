/*
 * Runs one level of the motorcycle game. At Awake it reads the chosen level and bike indices from
 * PlayerPrefs, turns on that level and bike, places the bike at the level start and types the
 * level instruction into a panel. Pressing OK starts a countdown clock in Update, and reaching
 * zero shows the fail panel. Finishing the level starts a timed chain of PreLevelUp, CutSceneWait,
 * LevelUp and PostLevelUp, which scores the run and credits cash. One indexed button handler
 * routes the UI buttons, PanelActivation sets the panels all at once, and the static counters and
 * instance are shared with other scripts and reset in Init.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BayatGames.SaveGameFree;
using EasyMobile;
using SIS;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class MyGameManager : MonoBehaviour
{
    /// <summary>
    /// Root object whose rotation Init copies from the level's EnvioronmentRatation object.
    /// </summary>
    public GameObject Envoironment;
    
    /// <summary>
    /// Seconds left on the level clock. It starts at the level's TotalTime, counts down in Update
    /// while isTimeRunnig is set, and then feeds the time score.
    /// </summary>
    float time;
    /// <summary>
    /// Static, so it outlives a scene reload; Init sets it back. The score clamps it to the
    /// level's TotalCheckPoints.
    /// </summary>
    public static int checkPointCounter;

    /// <summary>
    /// isTimeRunnig gates both the countdown and the timeout check, and isReviveTimeRunnig drains
    /// the revive ring.
    /// </summary>
    bool isTimeRunnig;
    bool isReviveTimeRunnig;
    /// <summary>
    /// Result band set in PostLevelUp, which Next turns into 1 to 3 stars.
    /// </summary>
    public enum LevelStatus { Good, Better, Best }
    public LevelStatus status;

    public string MenuSeceneName;
    public string StoreSceneName;

    [Header("All Panels")]
    public GameObject LevelUpPanel;
    public GameObject LevelFailPanel;
    public GameObject LevelPausePanel;
    public GameObject WinRatePanel;
    public GameObject PurchasePanel;
    public GameObject AdRemovePanel;
    public GameObject RevivePanel;
    public GameObject SettingPanel;
    public GameObject InstructionPanel;
    public GameObject LessSartPanel;
    public GameObject MainControls;
    public GameObject tutorialPanel;
    public GameObject fadePanel;

    public TMPro.TextMeshProUGUI flipScoreText;
    public TMPro.TextMeshProUGUI timeText;
    public TMPro.TextMeshProUGUI instructionText;
    public Image reviveImg;

    [Header("Level Up Texts")]
    [Space(10)]
    public TMPro.TextMeshProUGUI currentFlipsTxt;
    public TMPro.TextMeshProUGUI completeTimeTxt;
    public TMPro.TextMeshProUGUI earnedCheckPointsTxt,levelScoreTxt, totalScoreTxt;
    
    /// <summary>
    /// Per-level settings, indexed by LevelId.
    /// </summary>
    public PlayerData[] playerData;
    /// <summary>
    /// Bike objects indexed by PlayerId; only the chosen one is activated.
    /// </summary>
    public GameObject[] Player;
    /// <summary>
    /// Indices match AllButtonClickHandler. Entries 16, 17 and 18 are also the pause, store and
    /// setting buttons that PanelActivation toggles, so the array needs at least 19 entries.
    /// </summary>
    public Button[] PanelButtons;
    public AudioClip[] clips;

    [Range(0.01f,0.1f)]
    public float stringShowTime;

    public int PlayerId;
    public int LevelId;

    public int totalScore;
    
    /// <summary>
    /// Static flag read by ReviveSession. While it is false, a crash skips the revive offer. Init
    /// resets it.
    /// </summary>
    public static bool isCheckPoint;

    /// <summary>
    /// Set in Init so that other scripts can reach the current scene's manager.
    /// </summary>
    public static MyGameManager instance;

    public Image[] StarsImage;

    /// <summary>
    /// Flips done in this run. It is static, reset in Init and clamped to TotalFlips when the run
    /// is scored.
    /// </summary>
    public static int flipCounter = 0;

    public GameObject PizzaStory;
    public GameObject[] ITS_Objects;
    private PlayerIAP playerIap;
    /// <summary>
    /// Set only by a completed rewarded ad, and cleared once the revive is applied.
    /// </summary>
    private bool reward;

    private void Awake()
    {
        // Runs in Awake so the level, the bike and the static counters are ready before any Start.
        Init();
    }

    private void OnEnable()
    {
        // These events are static. Subscribing here and unsubscribing in OnDisable keeps them from
        // calling a manager that a scene load has destroyed.
        Advertising.InterstitialAdCompleted += InterstitialAdCompletedHandler;
        Advertising.RewardedAdCompleted += RewardedAdCompletedHandler;
        
        IAPManager.purchaseSucceededEvent += PurchaseSuccess;
        IAPManager.purchaseFailedEvent += PurchaseFailed;
    }

   

    private void OnDisable()
    {
        Advertising.InterstitialAdCompleted -= InterstitialAdCompletedHandler;
        Advertising.RewardedAdCompleted -= RewardedAdCompletedHandler;
        IAPManager.purchaseSucceededEvent -= PurchaseSuccess;
        IAPManager.purchaseFailedEvent -= PurchaseFailed;
    }
    
    void Start()
    {
        // Time.timeScale carries over between scene loads, so a zero left by a pause or by
        // UnlockAll would otherwise freeze this scene.
        Time.timeScale = 1f;
        for(int i = 0; i < PanelButtons.Length; i++)
        {
            // Copies the loop variable so that each listener keeps its own index instead of all of
            // them sharing the final value of i.
            var index = i;
            PanelButtons[i].GetComponent<Button>().onClick.AddListener(()=> AllButtonClickHandler(index));
        }
        // Saved bike stats are applied only once the purchase flag is stored. SetPlayerData needs
        // Load to have found the PlayerStat save.
        if (PlayerPrefs.GetInt("hasPurchasedOnce") == 1)
        {
            Load();
            SetPlayerData();
        }

        print(PlayerPrefs.GetInt("gameTutorial"));
        // A stored 1, written through SetTutorial, marks the tutorial as already seen.
        if (PlayerPrefs.GetInt("gameTutorial") == 1)
        {
            tutorialPanel.SetActive(false);
        }
    }

    public void ITS_Activation(bool active)
    {
        // GameObject.Find searches only active objects, by name.
        GameObject.Find("TrafficCarsContainer").SetActive(active);
    }
    public void SetTutorial(int i)
    {
        PlayerPrefs.SetInt("gameTutorial",i);
    }

    public void Load()
    {
        // playerIap stays unset when no PlayerStat save exists.
        if(SaveGame.Exists("PlayerStat"))
            playerIap =  SaveGame.Load<PlayerIAP>("PlayerStat",new PlayerIAP());
            
    }

    public void SetPlayerData()
    {
        // Copies the saved stats of the bike at PlayerId onto its Motorcycle_Controller, replacing
        // the values set in the scene.
        Player[PlayerId].GetComponent<Motorcycle_Controller>().speed = playerIap.mPlayer[PlayerId].speed;
        Player[PlayerId].GetComponent<Motorcycle_Controller>().groundedWeightFactor = playerIap.mPlayer[PlayerId].weight;
        Player[PlayerId].GetComponent<Motorcycle_Controller>().inAirRotationSpeed = playerIap.mPlayer[PlayerId].inAirSpeed;
        Player[PlayerId].GetComponent<Motorcycle_Controller>().wheelieStrength = playerIap.mPlayer[PlayerId].wheelieSpeed;
        Player[PlayerId].GetComponent<Motorcycle_Controller>().leanSpeed = playerIap.mPlayer[PlayerId].leanSpeed;
        Debug.Log(Player[PlayerId].GetComponent<Motorcycle_Controller>().speed);
        Debug.Log(Player[PlayerId].GetComponent<Motorcycle_Controller>().groundedWeightFactor);
        Debug.Log(Player[PlayerId].GetComponent<Motorcycle_Controller>().inAirRotationSpeed);
        Debug.Log(Player[PlayerId].GetComponent<Motorcycle_Controller>().wheelieStrength);
        Debug.Log(Player[PlayerId].GetComponent<Motorcycle_Controller>().leanSpeed);
    }

    // Update is called once per frame
    void Update()
    {
        if (isTimeRunnig)
        {
            time -= Time.deltaTime;
            // Shows minutes and seconds of the truncated remainder; for example, 125.7 s shows
            // "02:05".
            timeText.text = (((int)time / 60).ToString("00") + ":" + ((int)time % 60).ToString("00"));
        }

        if (isReviveTimeRunnig)
        {
            // The ring drops by a fixed amount each frame, so a full ring empties after 250
            // frames, and then the revive offer lapses into MostPreLevelFailed.
            reviveImg.fillAmount -= 0.004f;
            if (reviveImg.fillAmount <= 0)
            {
                isReviveTimeRunnig = false;
                MostPreLevelFailed();
            }
        }
        // Checked only while the clock runs, so the fail panel shows once when time reaches zero.
        if (isTimeRunnig && time <= 0)
        {
            
            LevelFailed();
        }

        
        
    }

    private void Init()
    {
        instance = this;
        // CurrentLevel is stored counting from 1, so level 1 maps to index 0.
        LevelId = PlayerPrefs.GetInt("CurrentLevel")-1;
        PlayerId = PlayerPrefs.GetInt("PlayerIndex");
        Debug.Log(playerData[LevelId].EnvioronmentRatation.name);
        playerData[LevelId].Level.SetActive(true);
        Envoironment.transform.rotation = playerData[LevelId].EnvioronmentRatation.transform.rotation;
        Player[PlayerId].SetActive(true);
        Player[PlayerId].transform.position = playerData[LevelId].LevelStartPosition.transform.position;
        time = playerData[LevelId].TotalTime;
        // Only the instruction panel shows at first, and the clock stays stopped until OK is
        // pressed.
        PanelActivation(false,false,false,false,false,false,false,false,false,false,false,true,false);
        StartCoroutine(InstructionRunner());
        isCheckPoint = false;
        flipCounter = 0;
        checkPointCounter = 0;
    }
    
    public void PlayerStats(float speed, float groundWeightFactor, float inAirSpeedRotation,
        float WheelieStrength,float leanSpeed,Texture motorcycleTexture,Texture bikerTexture)
    {
        Player[PlayerId].GetComponent<Motorcycle_Controller>().speed = speed;
        Player[PlayerId].GetComponent<Motorcycle_Controller>().groundedWeightFactor = groundWeightFactor;
        Player[PlayerId].GetComponent<Motorcycle_Controller>().inAirRotationSpeed = inAirSpeedRotation;
        Player[PlayerId].GetComponent<Motorcycle_Controller>().wheelieStrength = WheelieStrength;
        Player[PlayerId].GetComponent<Motorcycle_Controller>().leanSpeed = leanSpeed;
    }

    IEnumerator InstructionRunner()
    {
        // Adds one character per wait, so the full text appears after its length times
        // stringShowTime seconds. It appends to whatever the text already holds.
        string instruction = playerData[LevelId].Instruction;
        foreach (char ch in instruction)
        {
            yield return new WaitForSeconds(stringShowTime);
            instructionText.text += ch;
        }
       
    }

    /// <summary>
    /// Each flag shows or hides its panel or button; the last one is LessSartPanel.
    /// </summary>
    public void PanelActivation(bool SetLevelUpPanel, bool SetLevelFailPanel, bool SetLevelPausePanel, bool SetWinRatePanel
        , bool SetPurchasePanel, bool SetAdRemovePanel, bool SetRevivePanel, bool SetSettingPanel, bool SetPauseButton, bool SetStoreButton,
        bool SetSettingButton,bool SetInstructionPanel, bool SetLessStarPanel)
    {
        LevelUpPanel.SetActive(SetLevelUpPanel);
        LevelFailPanel.SetActive(SetLevelFailPanel);
        LevelPausePanel.SetActive(SetLevelPausePanel);
        WinRatePanel.SetActive(SetWinRatePanel);
        PurchasePanel.SetActive(SetPurchasePanel);
        AdRemovePanel.SetActive(SetAdRemovePanel);
        RevivePanel.SetActive(SetRevivePanel);
        SettingPanel.SetActive(SetSettingPanel);
        // The three in-game buttons are reached through fixed PanelButtons indices.
        PanelButtons[16].gameObject.SetActive(SetPauseButton);
        PanelButtons[17].gameObject.SetActive(SetStoreButton);
        PanelButtons[18].gameObject.SetActive(SetSettingButton);
        InstructionPanel.SetActive(SetInstructionPanel);
        LessSartPanel.SetActive(SetLessStarPanel);
    }

    internal void PreLevelUp()
    {
        // Stops the clock so the remaining time stays fixed for scoring.
        isTimeRunnig = false;
        fadePanel.SetActive(true);
        fadePanel.GetComponent<Animator>().enabled = true;
        // The cutscene chain runs through Invoke calls that name methods by string, so renaming
        // CutSceneWait, LevelUp or PostLevelUp breaks it. Invoke uses scaled time, so a zero
        // timescale stalls the chain.
        Invoke("CutSceneWait", 3);
       
    }

    void CutSceneWait()
    {
        fadePanel.SetActive(false);
        ITS_Activation(false);
        PizzaStory.SetActive(true);
        // Unity treats a destroyed object as false, and in that case this falls back to any object
        // tagged Player.
        if (Player[PlayerId])
        {
            Player[PlayerId].SetActive(false);
            // Places the story object at the bike's sixth child, so the bike hierarchy must keep
            // at least six children in that order.
            PizzaStory.transform.position = Player[PlayerId].transform.GetChild(5).position;
        }
        else
        {
            var player = GameObject.FindGameObjectWithTag("Player");
            player.SetActive(false);
            PizzaStory.transform.position = player.transform.GetChild(5).position;
        }
        
        // Points the camera's follow script at the story object for the five seconds before
        // LevelUp.
        Camera.main.GetComponent<SmoothFollow>().target = PizzaStory.transform;
        Invoke("LevelUp", 5);
    }
    
    internal void LevelUp()
    {
        // Uses the AudioSource on this object's parent, so the manager must sit under an object
        // that has one.
        transform.parent.GetComponent<AudioSource>().clip = clips[0];
        transform.parent.GetComponent<AudioSource>().Play();
        transform.parent.GetComponent<AudioSource>().loop = false;
        // Spawns the "effect" prefab from a Resources folder at 5 units along x and z from the
        // camera, then parents it so it moves with the camera.
        GameObject effect = Instantiate((Resources.Load("effect") as GameObject), Camera.main.transform.position+ new Vector3(5,0,5), Quaternion.identity);
        effect.transform.parent = Camera.main.transform;
        Invoke("PostLevelUp",3);

        
    }

    void PostLevelUp()
    {
        // LevelStatusCalculate credits the level's score to the saved cash, so it runs once.
        float score = LevelStatusCalculate();
        // For example, an average of 75 falls in the 60 to 80 band and gives Better. Averages from
        // 40 up to 60 match no branch, so status keeps its earlier value, which is Good by
        // default.
        if (score >= 80)
        {
            status = LevelStatus.Best;
        }
        if (score >= 60 && score < 80)
        {
            status = LevelStatus.Better;
        }
        if (score < 40)
        {
            status = LevelStatus.Good;
        }
        isTimeRunnig = false;
              // Shows only the level-up panel and hides the pause, store and setting buttons.
              PanelActivation(true,false,false,false,false,false,false,false,false,false,false,false,false);
        
    }

    float LevelStatusCalculate()
    {
        print(checkPointCounter);
        // Remaining time as a percentage of the limit, so a faster finish scores more.
        float timeScore = (time / playerData[LevelId].TotalTime) * 100;
        // Clamping to the level totals caps the flip and checkpoint parts at 100 each.
        if (flipCounter > playerData[LevelId].TotalFlips)
        {
            flipCounter = playerData[LevelId].TotalFlips;
        }
        // The division is done in float, so a level with zero TotalFlips or TotalCheckPoints gives
        // NaN or infinity rather than an exception.
        float flipScore =  ((float)flipCounter / playerData[LevelId].TotalFlips) * 100;
        if (checkPointCounter > playerData[LevelId].TotalCheckPoints)
        {
            checkPointCounter = playerData[LevelId].TotalCheckPoints;
        }
        float checkPointScore =  ((float)checkPointCounter  / (playerData[LevelId].TotalCheckPoints )) * 100;
        // For example, 60 of 120 s left, 12 of 10 flips clamped to 10, and 3 of 4 checkpoints add
        // 50 + 100 + 75 = 225 to cash, and PostLevelUp gets an average of 75.
        totalScore = (int) timeScore + (int) flipScore + (int) checkPointScore +
                     DBManager.GetFunds("cash");
        // Saved before SetLevelUpText runs, so the total shown already includes this level.
        DBManager.SetFunds("cash",totalScore);
        SetLevelUpText();
        return (timeScore + flipScore + checkPointScore) / 3;
    }

    public void SetLevelUpText()
    {
        currentFlipsTxt.text = flipCounter.ToString() + " / " + playerData[LevelId].TotalFlips.ToString();
        // The "000" format rounds the remaining seconds; for example, 45.6 shows "046".
        completeTimeTxt.text = time.ToString("000") + " sec / " + playerData[LevelId].TotalTime.ToString()+ " sec";
        earnedCheckPointsTxt.text = checkPointCounter.ToString() + " / " + playerData[LevelId].TotalCheckPoints.ToString();
        // The level score shown is flips times 100, which differs from the amount credited to
        // cash.
        levelScoreTxt.text = (flipCounter*100).ToString();
        totalScoreTxt.text = DBManager.GetFunds("cash").ToString();
    }

    void AllButtonClickHandler(int index)
    {
        // Indices 0 and 2 both open the rating page, 3 and 6 both restart, and 4 and 5 both go to
        // the menu. An index with no branch does nothing.
        if (index == 0)
            RateUs();
        if (index == 10)
            UnlockAllPlayersNow();

        if (index == 1)
            Next();
        if (index == 11)
            UnlockAllPlayersLater();
        if (index == 2)
            RateUs();
        if (index == 12)
            RemoveAdsNow();
        if (index == 3)
            Restart();
        if (index == 13)
            RemoveAdsLater();
        if (index == 4)
            Menu();
        if (index == 14)
            WatchVideoToRevive();
        if (index == 5)
            Menu();
        if (index == 15)
            SettingCanel();
        if (index == 6)
            Restart();
        if (index == 16)
            LevelPause();
        if (index == 7)
            Resume();
        if (index == 17)
            Store();
        if (index == 8)
            WinRateNow();
        if (index == 18)
            Setting();
        if (index == 9)
            WinRateLater();
        if (index == 19)
            OK();

    }

    internal void ShowLessStartMessage()
    {
        PanelActivation(false, false, false, false, false, false,false, false, false,false, false,false,true);
    }

    void OK()
    {
        // Starts the countdown once the player dismisses the instruction, and shows the in-game
        // buttons.
        isTimeRunnig = true;
        PanelActivation(false, false, false, false, false, false, false, false, true, true, true, false, false);
        MainControls.SetActive(true);
        // Each ad call passes a slot number to AdsSequence and is skipped once the no_ads product
        // is owned.
        if (!DBManager.isPurchased("no_ads"))
            AdsSequence.instance.ShowInterstitialAds(0);
    }

    void Store()
    {
        SceneManager.LoadScene(StoreSceneName);
    }

    void Setting()
    {
        // Stops the clock but leaves the timescale alone, so physics keeps running behind the
        // panel.
        isTimeRunnig = false;
        PanelActivation(false, false, false, false, false, false, false, true,false,false,false,false,false);
    }

    void LevelPause()
    {
        isTimeRunnig = false;
        PanelActivation(false, false,true,false,false,false,false, false,false,false,false,false,false);
        // A zero timescale also makes Time.deltaTime zero; Resume sets it back to 1.
        Time.timeScale = 0f;
    }

    void SettingCanel()
    {
        // Leads to the purchase panel.
        PreLevelFailed();
    }

    void WatchVideoToRevive()
    {
        // Only a finished rewarded ad sets reward; the completed-ad handlers read it before
        // reviving.
        if (AdsSequence.instance.ShowRewardedAds(3))
        {
            // An interstitial follows only when the rewarded ad call returns true.
            AdsSequence.instance.ShowInterstitialAds(3);
        }
    }

    public void InterstitialAdCompletedHandler(InterstitialAdNetwork network, AdLocation location)
    {
        // A finished interstitial by itself revives only if a rewarded ad has already set reward.
        AfterWatchVideoToRevive();
    }
    
    public void RewardedAdCompletedHandler(RewardedAdNetwork network, AdLocation locatio)
    {
        reward = true;
        AfterWatchVideoToRevive();
    }

    void AfterWatchVideoToRevive()
    {
        if(reward)
        {
            // Resets checkpoint state and has the bike controller destroy its object. It then
            // shows the in-game buttons, refills the revive ring and restarts the clock.
            Checkpoint.Reset();
            Motorcycle_Controller.instance.DestroyGameObject();
            PanelActivation(false, false, false, false, false, false, false, false,true,true,true,false,false);
            isReviveTimeRunnig = false;
            reviveImg.fillAmount = 1;
            isTimeRunnig = true;
            // Cleared so that a later ad completion does not revive again.
            reward = false;
        }
    }

    void RemoveAdsLater()
    {
        PanelActivation(false, false, false, false, false, false,false, false, true,true,true,false,false);
        // Reverses a zero timescale, such as the one UnlockAll sets.
        Time.timeScale = 1;
    }

    void RemoveAdsNow()
    {
        IAPManager.PurchaseProduct("no_ads");
    }

    void UnlockAllPlayersLater()
    {
        PanelActivation(false, true, false, false, false, false, false, false, false,false,false,false,false);
    }

    void UnlockAllPlayersNow()
    {
        SceneManager.LoadScene(MenuSeceneName);
    }

    void WinRateLater()
    {
    }

    void WinRateNow()
    {
    }

    void Resume()
    {
        isTimeRunnig = true;
        Time.timeScale = 1;
        PanelActivation(false, false, false,false,false,false,false, false,true,true,true,false,false);
        if (!DBManager.isPurchased("no_ads"))
            AdsSequence.instance.ShowInterstitialAds(3);

    }

    void Menu()
    {
        SceneManager.LoadScene(MenuSeceneName);
        // A non-async LoadScene finishes after the current frame, so the ad call after it still
        // runs.
        if (!DBManager.isPurchased("no_ads"))
            AdsSequence.instance.ShowInterstitialAds(1);
    }

    void Restart()
    {
        // Reloads this scene; Init sets the static counters back.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        if (!DBManager.isPurchased("no_ads"))
            AdsSequence.instance.ShowInterstitialAds(2);
    }
    

    public void OnSuccessFunction()
    {
        SceneManager.LoadScene("LevelSelection");
        if (!DBManager.isPurchased("no_ads"))
            AdsSequence.instance.ShowInterstitialAds(1);

       

    }

    void Next()
    {
        // Good, Better and Best record 1, 2 and 3 stars through LevelManger.
        if (status == LevelStatus.Good)
            LevelManger.ins.LevelCompleted(1);
        if (status == LevelStatus.Better)
            LevelManger.ins.LevelCompleted(2);
        if (status == LevelStatus.Best)
            LevelManger.ins.LevelCompleted(3);
        Debug.Log("debug");
        SceneManager.LoadScene("LevelSelection");
        if (!DBManager.isPurchased("no_ads"))
            AdsSequence.instance.ShowInterstitialAds(0);
    }

    
    public void UnlockAllLevels()
    {
        IAPManager.PurchaseProduct("no_ads");
    }

    public void PurchaseFailed(string error)
    {
        Debug.Log(error);
    }

    public void PurchaseSuccess(string id)
    {
        Debug.Log("puchase success");
        if (id.Contains("no_ads"))
        {}
    }

    public void UnlockAll()
    {
        PanelActivation(false, false, false, true, false, false, false, false, false,false,false,false,false);
        // Freezes the game behind the win-rate panel until something sets the timescale back.
        Time.timeScale = 0;
    }

    void RateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.stuntrider");
    }

    public void Revive()
    {
        
    }

    public void RemoveAds()
    {
        
    }

    internal void ReviveSession()
    {
        // A revive is offered only after a checkpoint was reached. The player then has until the
        // ring drains to watch an ad.
        if (isCheckPoint)
        {
            isTimeRunnig = false;
            PanelActivation(false,false,false,false,false,false,true,false,false,false,false,false,false); 
            isReviveTimeRunnig = true;
        }
        else
        {
            MostPreLevelFailed();
        }
    }

    void MostPreLevelFailed()
    {
       
        isTimeRunnig = false;
        // Stops the clock and shows the setting panel.
        PanelActivation(false,false,false,false,false, false, false, true, false, false, false,false,false);
    }

    void PreLevelFailed()
    {
        PanelActivation(false, false, false, false, true, false, false, false,false,false,false,false,false);
      
    }

    

    

    internal void LevelFailed()
    {
        // Stopping the clock also keeps Update from calling this again on every frame.
        isTimeRunnig = false;
        PanelActivation(false, true, false, false, false, false, false, false,false,false,false,false,false);
    }
}

/// <summary>
/// Per-level configuration edited in the Inspector. Init uses it to place the bike and set the
/// clock, and the scoring uses its totals.
/// </summary>
[System.Serializable]
public class PlayerData
{
    
    public string Name;
    public string Instruction;

    public GameObject Level;
    public GameObject LevelStartPosition;
    /// <summary>
    /// Object whose rotation Init copies onto Envoironment.
    /// </summary>
    public GameObject EnvioronmentRatation;

    [Header("Time Setting")]
    public float TotalTime;

    [Header("Flips Setting")]
    public int TotalFlips;

    [Header("Check Points Setting")]
    public int TotalCheckPoints;

}
