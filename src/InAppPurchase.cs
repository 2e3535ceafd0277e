/*
 * Runs the bike garage screen, where the player switches between bikes, buys them with in-game
 * cash and buys and applies five stat levels per bike. Cash lives in DBManager under "cash". Bike
 * ownership and bought stat levels are flags in PlayerPrefs. The applied stats live in playerIap,
 * which is saved and reloaded through SaveGame. Each frame, Update reads these stores, and
 * UpdateStats compares the chosen level in Players with the applied value in playerIap to label
 * each stat button. Ad-completion events and IAPManager purchase events add a cash bonus or unlock
 * every bike.
 */
using BayatGames.SaveGameFree;
using EasyMobile;
using SIS;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// A single scene component. Awake wires the stat buttons, Start sets the static instance and the
/// starting bike, and all later work comes from UI callbacks, Update and subscribed events.
/// </summary>
public class InAppPurchase : MonoBehaviour
{
    [Serializable]
    public class IAP
    {
        public GameObject player;
        public int price;
        [Range(0, 100)]
        public float speed = 0;
        public int speedPrice;
        [Range(0, 100)]
        public float groundWeightFactor = 0;
        public int groundWeightFactorPrice;
        [Range(0, 100)]
        public float inAirSpeedRotation = 0;
        public int inAirSpeedRotationPrice;
        [Range(0, 100)]
        public float WheelieStrength = 0;
        public int WheelieStrengthPrice;
        [Range(0, 100)]
        public float leanSpeed = 0;
        public int leanSpeedPrice;
        public Texture motorcycleTexture;
        public int motorcycleTexturePrice;
        public Texture bikerTexture;
        public int bikerTexturePrice;
    }
    /// <summary>
    /// Indexed by PlayerIndex. Next and Prev wrap around its length, so the inspector may give it
    /// any number of bikes.
    /// </summary>
    public IAP[] Players = new IAP[2];

    /// <summary>
    /// Refreshed every frame from the PlayerPrefs key named after the bike GameObject.
    /// PlayerPrefs.GetInt returns 0 for a missing key, so a bike counts as unowned until its flag
    /// is set to 1.
    /// </summary>
    private int PlayerPurchased;

    /// <summary>
    /// Reset to 0 in Start and written to PlayerPrefs "PlayerIndex" by PlayLevel, so the level
    /// scene can pick the bike.
    /// </summary>
    public int PlayerIndex;
    /// <summary>
    /// A local copy of the "cash" funds. Start, Buy_Yes and ifVideoWatched re-read it from
    /// DBManager, ButtonHandler writes it back after a stat purchase, and Buy and ButtonHandler
    /// compare prices against it.
    /// </summary>
    private int totalScore;
    [Header("GUI")]
    [Space(10)]
    public GameObject BuyButton;
    public GameObject PlayButton, BuyCanvas, NotEnough;
    public AudioClip Sound_Touch;
    public TextMeshProUGUI Text_Price, Text_speed, Text_groundWeightFactor, 
        Text_inAirSpeedRotation, Text_WheelieStrength, Text_leanSpeed,
        Text_motorcycleTexture, Text_bikerTexture, Text_Cash, Text_speedPrice,
        Text_groundWeightFactorPrice, Text_inAirSpeedRotationPrice, Text_WheelieStrengthPrice, 
        Text_leanSpeedPrice, Text_motorcycleTexturePrice, Text_bikerTexturePrice;

    /// <summary>
    /// Indices 0–4 are the speed, weight, air-rotation, wheelie and lean stat buttons, and 5–6 are
    /// the two texture buttons, so AllListeners needs at least seven entries. UpdateStats and
    /// SaveValue also work on children 0, 3, 4 and 5 of each stat button's parent.
    /// </summary>
    public Button[] selecltionButton;
    public Image speedImg, weightImg, airRotImg, wheelieImg, leanImg;
    public GameObject tutorial;
    [SerializeField]
    private PlayerIAP playerIap;
    public int VidoeWatchBonus = 500;
    /// <summary>
    /// Assigned in Start, not Awake, so other scripts' Awake methods see the previous value.
    /// </summary>
    public static InAppPurchase instance;
    /// <summary>
    /// Set only by the rewarded-ad handler and cleared once the bonus is paid. Interstitial
    /// completions also call ifVideoWatched, but they pay nothing unless this flag is set.
    /// </summary>
    private bool reward;
    public string levelToLoad = "MainScene";

    void Awake()
    {
        // The listener lambdas read PlayerIndex and the stat price when clicked, not when added,
        // so each click passes the current bike's current level price.
        AllListeners();
    }
    // Initialize the event references
    void OnEnable()
    {
        // Both ad events and both IAPManager purchase events route into this component while it is
        // enabled.
        EasyMobile.Advertising.InterstitialAdCompleted +=
            InterstitialAdCompletedHandler;
        EasyMobile.Advertising.RewardedAdCompleted +=
                    RewardedAdCompletedHandler;
        IAPManager.purchaseSucceededEvent += PurchaseSuccess;
        IAPManager.purchaseFailedEvent += PurchaseFailed;
    }

    // Remove event references
    void OnDisable()
    {
        EasyMobile.Advertising.InterstitialAdCompleted -=
            InterstitialAdCompletedHandler;
        EasyMobile.Advertising.RewardedAdCompleted -=
                    RewardedAdCompletedHandler;
    }

    void Start()
    {
        // Setting timeScale to 1 undoes any pause carried over from the scene that loaded this
        // one.
        instance = this;
        Time.timeScale = 1;
        PlayerIndex = 0;
        Players[PlayerIndex].player.SetActive(true);
        // Marks the first bike as owned under its GameObject name, so it never shows the Buy
        // button.
        PlayerPrefs.SetInt(Players[PlayerIndex].player.name, 1);
        totalScore = DBManager.GetFunds("cash");
        Text_Cash.text = totalScore.ToString();
        UpdateScore();
        // The flag is set only by SaveData. Before the first stat is applied, playerIap keeps its
        // inspector values.
        if (PlayerPrefs.GetInt("hasPurchasedOnce") == 1)
        {
            Load();
        }
        Debug.Log(instance);
        Debug.Log(Players[PlayerIndex].player);
        Debug.Log(totalScore);
        // SetTutorial storing 1 keeps the tutorial hidden on later visits.
        if (PlayerPrefs.GetInt("tutorial1") == 1)
        {
            tutorial.SetActive(false);
        }
    }

    public void SetTutorial(int i)
    {
        Debug.Log("done");
        // Start checks only for the value 1, so any other value leaves the tutorial showing.
        PlayerPrefs.SetInt("tutorial1", i);
    }
    // Update is called once per frame
    void Update()
    {
        // Ownership is polled every frame, so a purchase made by Buy_Yes or OnSuccess switches Buy
        // to Play on the next frame.
        PlayerPurchased = PlayerPrefs.GetInt(Players[PlayerIndex].player.name);
        Text_Price.text = Players[PlayerIndex].price.ToString();

        if (PlayerPurchased == 0)
        {
            BuyButton.SetActive(true);
            PlayButton.SetActive(false);
        }
        else
        {
            BuyButton.SetActive(false);
            PlayButton.SetActive(true);
            // This replaces the price text set two lines above once the bike is owned.
            Text_Price.text = "Owned";
        }
        UpdateStats();

    }

    /// <summary>
    /// Sets each of the five stat buttons to one of three states. It shows "Select" when the chosen
    /// level is bought but not applied, and "Selected" when the chosen level equals the applied
    /// value. It shows "Unlock" otherwise, and only that state shows children 0 and 5. A level
    /// counts as bought when PlayerPrefs key "price_slot_bike" stores that price. For example,
    /// speedPrice 400 on bike 1 reads key "400_0_1" and needs 400.
    /// </summary>
    void UpdateStats()
    {
        // Levels are told apart only by their price, so two levels of one stat with equal prices
        // share one bought flag.
        if (Players[PlayerIndex].speedPrice == PlayerPrefs.GetInt
            (Players[PlayerIndex].speedPrice + "_" + 0 + "_" + PlayerIndex) 
            && Players[PlayerIndex].speed != playerIap.mPlayer[PlayerIndex].speed)
        {
            selecltionButton[0].transform.parent.GetChild(0).gameObject.SetActive(false);
            selecltionButton[0].transform.parent.GetChild(5).gameObject.SetActive(false);
            selecltionButton[0].GetComponentInChildren<TextMeshProUGUI>().text = "Select";
        }
        else
        if(Players[PlayerIndex].speed == playerIap.mPlayer[PlayerIndex].speed)
        {
            selecltionButton[0].transform.parent.GetChild(0).gameObject.SetActive(false);
            selecltionButton[0].transform.parent.GetChild(5).gameObject.SetActive(false);
            selecltionButton[0].GetComponentInChildren<TextMeshProUGUI>().text = "Selected";
        }
        else
        {
            selecltionButton[0].transform.parent.GetChild(0).gameObject.SetActive(true);
            selecltionButton[0].transform.parent.GetChild(5).gameObject.SetActive(true);
            selecltionButton[0].GetComponentInChildren<TextMeshProUGUI>().text = "Unlock"; 
        }

        if (Players[PlayerIndex].groundWeightFactorPrice == 
            PlayerPrefs.GetInt(Players[PlayerIndex].groundWeightFactorPrice + "_" + 1 +
            "_" + PlayerIndex) && Players[PlayerIndex].groundWeightFactor != playerIap.mPlayer[PlayerIndex].weight )
        {
            selecltionButton[1].transform.parent.GetChild(0).gameObject.SetActive(false);
            selecltionButton[1].transform.parent.GetChild(5).gameObject.SetActive(false);
            selecltionButton[1].GetComponentInChildren<TextMeshProUGUI>().text = "Select";
        }
        else
        if (Players[PlayerIndex].groundWeightFactor == playerIap.mPlayer[PlayerIndex].weight)
        {
            selecltionButton[1].transform.parent.GetChild(0).gameObject.SetActive(false);
            selecltionButton[1].transform.parent.GetChild(5).gameObject.SetActive(false);
            selecltionButton[1].GetComponentInChildren<TextMeshProUGUI>().text = "Selected";
        }
        else
        {
            selecltionButton[1].transform.parent.GetChild(0).gameObject.SetActive(true);
            selecltionButton[1].transform.parent.GetChild(5).gameObject.SetActive(true);
            selecltionButton[1].GetComponentInChildren<TextMeshProUGUI>().text = "Unlock";
        }

        if (Players[PlayerIndex].inAirSpeedRotationPrice == 
            PlayerPrefs.GetInt(Players[PlayerIndex].inAirSpeedRotationPrice + "_" + 2
            + "_" + PlayerIndex) && Players[PlayerIndex].inAirSpeedRotation != playerIap.mPlayer[PlayerIndex].inAirSpeed )
        {
            selecltionButton[2].transform.parent.GetChild(0).gameObject.SetActive(false);
            selecltionButton[2].transform.parent.GetChild(5).gameObject.SetActive(false);
            selecltionButton[2].GetComponentInChildren<TextMeshProUGUI>().text = "Select";
        }
        else
        if (Players[PlayerIndex].inAirSpeedRotation == playerIap.mPlayer[PlayerIndex].inAirSpeed)
        {
            selecltionButton[2].transform.parent.GetChild(0).gameObject.SetActive(false);
            selecltionButton[2].transform.parent.GetChild(5).gameObject.SetActive(false);
            selecltionButton[2].GetComponentInChildren<TextMeshProUGUI>().text = "Selected";
        }
        else
        {
            selecltionButton[2].transform.parent.GetChild(0).gameObject.SetActive(true);
            selecltionButton[2].transform.parent.GetChild(5).gameObject.SetActive(true);
            selecltionButton[2].GetComponentInChildren<TextMeshProUGUI>().text = "Unlock";
        }

        if (Players[PlayerIndex].WheelieStrengthPrice ==
            PlayerPrefs.GetInt(Players[PlayerIndex].WheelieStrengthPrice + "_" + 3 +
            "_" + PlayerIndex) && Players[PlayerIndex].WheelieStrength != playerIap.mPlayer[PlayerIndex].wheelieSpeed)
        {
            selecltionButton[3].transform.parent.GetChild(0).gameObject.SetActive(false);
            selecltionButton[3].transform.parent.GetChild(5).gameObject.SetActive(false);
            selecltionButton[3].GetComponentInChildren<TextMeshProUGUI>().text = "Select";
        }
        else
        if (Players[PlayerIndex].WheelieStrength == playerIap.mPlayer[PlayerIndex].wheelieSpeed)
        {
            selecltionButton[3].transform.parent.GetChild(0).gameObject.SetActive(false);
            selecltionButton[3].transform.parent.GetChild(5).gameObject.SetActive(false);
            selecltionButton[3].GetComponentInChildren<TextMeshProUGUI>().text = "Selected";
        }
        else
        {
            selecltionButton[3].transform.parent.GetChild(0).gameObject.SetActive(true);
            selecltionButton[3].transform.parent.GetChild(5).gameObject.SetActive(true);
            selecltionButton[3].GetComponentInChildren<TextMeshProUGUI>().text = "Unlock";
        }

        if (Players[PlayerIndex].leanSpeedPrice ==
            PlayerPrefs.GetInt(Players[PlayerIndex].leanSpeedPrice + "_" + 4 +
            "_" + PlayerIndex) && Players[PlayerIndex].leanSpeed != playerIap.mPlayer[PlayerIndex].leanSpeed)
        {
            selecltionButton[4].transform.parent.GetChild(0).gameObject.SetActive(false);
            selecltionButton[4].transform.parent.GetChild(5).gameObject.SetActive(false);
            selecltionButton[4].GetComponentInChildren<TextMeshProUGUI>().text = "Select";
        }
        else
        if (Players[PlayerIndex].leanSpeed== playerIap.mPlayer[PlayerIndex].leanSpeed)
        {
            selecltionButton[4].transform.parent.GetChild(0).gameObject.SetActive(false);
            selecltionButton[4].transform.parent.GetChild(5).gameObject.SetActive(false);
            selecltionButton[4].GetComponentInChildren<TextMeshProUGUI>().text = "Selected";
        }
        else
        {
            selecltionButton[4].transform.parent.GetChild(0).gameObject.SetActive(true);
            selecltionButton[4].transform.parent.GetChild(5).gameObject.SetActive(true);
            selecltionButton[4].GetComponentInChildren<TextMeshProUGUI>().text = "Unlock";
        }

        // For the four 50–75 stats, child 4 is hidden at 75 and child 3 at 50. Lean below does the
        // same at 7 and 3, matching the bounds tested in the Set* methods.
        if (Players[PlayerIndex].speed == 75)
        {
            selecltionButton[0].transform.parent.GetChild(4).gameObject.SetActive(false);
        }
        else
        {
            selecltionButton[0].transform.parent.GetChild(4).gameObject.SetActive(true);
        }

        if (Players[PlayerIndex].speed == 50)
        {
            selecltionButton[0].transform.parent.GetChild(3).gameObject.SetActive(false);
        }
        else
        {
            selecltionButton[0].transform.parent.GetChild(3).gameObject.SetActive(true);
        }

        //weight parent
        if (Players[PlayerIndex].groundWeightFactor == 75)
        {
            selecltionButton[1].transform.parent.GetChild(4).gameObject.SetActive(false);
        }
        else
        {
            selecltionButton[1].transform.parent.GetChild(4).gameObject.SetActive(true);
        }

        if (Players[PlayerIndex].groundWeightFactor == 50)
        {
            selecltionButton[1].transform.parent.GetChild(3).gameObject.SetActive(false);
        }
        else
        {
            selecltionButton[1].transform.parent.GetChild(3).gameObject.SetActive(true);
        }

        //air rotation
        if (Players[PlayerIndex].inAirSpeedRotation == 75)
        {
            selecltionButton[2].transform.parent.GetChild(4).gameObject.SetActive(false);
        }
        else
        {
            selecltionButton[2].transform.parent.GetChild(4).gameObject.SetActive(true);
        }

        if (Players[PlayerIndex].inAirSpeedRotation == 50)
        {
            selecltionButton[2].transform.parent.GetChild(3).gameObject.SetActive(false);
        }
        else
        {
            selecltionButton[2].transform.parent.GetChild(3).gameObject.SetActive(true);
        }

        if (Players[PlayerIndex].WheelieStrength == 75)
        {
            selecltionButton[3].transform.parent.GetChild(4).gameObject.SetActive(false);
        }
        else
        {
            selecltionButton[3].transform.parent.GetChild(4).gameObject.SetActive(true);
        }

        if (Players[PlayerIndex].WheelieStrength == 50)
        {
            selecltionButton[3].transform.parent.GetChild(3).gameObject.SetActive(false);
        }
        else
        {
            selecltionButton[3].transform.parent.GetChild(3).gameObject.SetActive(true);
        }

        if (Players[PlayerIndex].leanSpeed == 3)
        {
            selecltionButton[4].transform.parent.GetChild(3).gameObject.SetActive(false);
        }
        else
        {
            selecltionButton[4].transform.parent.GetChild(3).gameObject.SetActive(true);
        }

        if (Players[PlayerIndex].leanSpeed == 7)
        {
            selecltionButton[4].transform.parent.GetChild(4).gameObject.SetActive(false);
        }
        else
        {
            selecltionButton[4].transform.parent.GetChild(4).gameObject.SetActive(true);
        }

        // The fills show the applied playerIap values, not the chosen levels, each divided by 100.
        speedImg.fillAmount = playerIap.mPlayer[PlayerIndex].speed / 100;
        weightImg.fillAmount = playerIap.mPlayer[PlayerIndex].weight / 100;
        airRotImg.fillAmount = playerIap.mPlayer[PlayerIndex].inAirSpeed / 100;
        wheelieImg.fillAmount = playerIap.mPlayer[PlayerIndex].wheelieSpeed / 100;
        leanImg.fillAmount = playerIap.mPlayer[PlayerIndex].leanSpeed / 100;
    }
    public void SetSpeed(bool PosNeg)
    {
        // The range test comes before the step. From 75 a plus gives 80, and from 50 a minus gives
        // 45. After that the value lies outside 50–75 and both directions do nothing.
        if(Players[PlayerIndex].speed >= 50 && Players[PlayerIndex].speed <= 75)
        {
            if (PosNeg)
            {
                Players[PlayerIndex].speed += 5f;
                // The price doubles per step up and halves with integer division per step down.
                // For example, 60 at 200 goes up to 65 at 400 and back to 60 at 200. An odd price
                // such as 75 halves to 37, and doubling that gives 74.
                Players[PlayerIndex].speedPrice *= 2;
                UpdateScore();
            }

            if (!PosNeg)
            {
                Players[PlayerIndex].speed -= 5f;
                Players[PlayerIndex].speedPrice /= 2;
                UpdateScore();
            }
        }
    }

    public void SetgroundWeightFactor(bool PosNeg)
    {
        // Same step, bounds and price rule as SetSpeed, applied to the ground weight level.
        if (Players[PlayerIndex].groundWeightFactor >= 50 && Players[PlayerIndex].groundWeightFactor <= 75)
        {
            if (PosNeg)
            {
                Players[PlayerIndex].groundWeightFactor += 5f;
                Players[PlayerIndex].groundWeightFactorPrice *= 2;
                UpdateScore();
            }

            if (!PosNeg)
            {
                Players[PlayerIndex].groundWeightFactor -= 5f;
                Players[PlayerIndex].groundWeightFactorPrice /= 2;
                UpdateScore();
            }
        }
    }

    public void SetinAirSpeedRotation(bool PosNeg)
    {
        // Same step, bounds and price rule as SetSpeed, applied to the in-air rotation level.
        if (Players[PlayerIndex].inAirSpeedRotation >= 50 && Players[PlayerIndex].inAirSpeedRotation <= 75)
        {
            if (PosNeg)
            {
                Players[PlayerIndex].inAirSpeedRotation += 5f;
                Players[PlayerIndex].inAirSpeedRotationPrice *= 2;
                UpdateScore();
            }

            if (!PosNeg)
            {
                Players[PlayerIndex].inAirSpeedRotation -= 5f;
                Players[PlayerIndex].inAirSpeedRotationPrice /= 2;
                UpdateScore();
            }
        }
    }

    public void SetWheelieStrength(bool PosNeg)
    {
        // Same step, bounds and price rule as SetSpeed, applied to the wheelie level.
        if (Players[PlayerIndex].WheelieStrength >= 50 && Players[PlayerIndex].WheelieStrength <= 75)
        {
            if (PosNeg)
            {
                Players[PlayerIndex].WheelieStrength += 5f;
                Players[PlayerIndex].WheelieStrengthPrice *= 2;
                UpdateScore();
            }

            if (!PosNeg)
            {
                Players[PlayerIndex].WheelieStrength -= 5f;
                Players[PlayerIndex].WheelieStrengthPrice /= 2;
                UpdateScore();
            }
        }
    }

    public void SetleanSpeed(bool PosNeg)
    {
        // Steps by 1 inside 3–7 with the same check-before-step rule, so a plus from 7 gives 8 and
        // a minus from 3 gives 2.
        if (Players[PlayerIndex].leanSpeed >= 3 && Players[PlayerIndex].leanSpeed <= 7)
        {
            if (PosNeg)
            {
                Debug.Log("score : " + Players[PlayerIndex].leanSpeed);
                Players[PlayerIndex].leanSpeed += 1;
                Players[PlayerIndex].leanSpeedPrice *= 2;
                UpdateScore();
            }

            if (!PosNeg)
            {
                Players[PlayerIndex].leanSpeed -= 1;
                Players[PlayerIndex].leanSpeedPrice /= 2;
                UpdateScore();
            }
        }
    }

    /// <summary>
    /// The first click on a stat's level buys it and a later click applies it; buying alone never
    /// changes playerIap. Cash equal to the price is enough, as for a bike.
    /// </summary>
    void ButtonHandler(int productPrice, int n)
    {
        // This is the buy branch: cash covers the price and the key for this price, slot and bike
        // does not yet hold the price. For example, price 400 and cash 1000 leave 600 in cash and
        // store 400 under "400_n_bike".
        if (productPrice <= totalScore &&
            PlayerPrefs.GetInt(productPrice + "_" + n + "_" + PlayerIndex) != productPrice)
        {
            PlayerPrefs.SetInt(productPrice + "_" + n + "_" + PlayerIndex, productPrice);
            totalScore -= productPrice;
            // DBManager is updated before UpdateScore, because UpdateScore reads cash from
            // DBManager rather than from totalScore.
            DBManager.SetFunds("cash", totalScore);
            UpdateScore();
        }
        else if (PlayerPrefs.GetInt(productPrice + "_" + n + "_" + PlayerIndex) == productPrice)
        {
            // Applying needs a second click, made after UpdateStats has hidden child 0, because
            // SaveValue checks that child.
            SaveValue(n);
            Debug.Log(playerIap);
        }
        else
        {
            // Reached when the level is unbought and cash falls short.
            NotEnough.SetActive(true);
        }
    }

    /// <summary>
    /// Picks the stat by the name of the button's parent object, not by n, and applies it only
    /// while child 0 of that parent is inactive, which UpdateStats ensures outside the "Unlock"
    /// state. Speed needs the exact name, while the others only need the name to contain their
    /// panel word. A parent matching no panel, as the texture slots may, only saves and reloads.
    /// </summary>
    void SaveValue(int n)
    {
        if ((selecltionButton[n].transform.parent.name).Equals("SpeedPanel") &&
            !selecltionButton[n].transform.parent.GetChild(0).gameObject.activeSelf)
        {
            playerIap.mPlayer[PlayerIndex].speed = Players[PlayerIndex].speed;
        }
        if ((selecltionButton[n].transform.parent.name).Contains("GroundWeightFactorPanel") &&
            !selecltionButton[n].transform.parent.GetChild(0).gameObject.activeSelf)
        {
           playerIap.mPlayer[PlayerIndex].weight = Players[PlayerIndex].groundWeightFactor;
        }
        if ((selecltionButton[n].transform.parent.name).Contains("InAirPanel") &&
            !selecltionButton[n].transform.parent.GetChild(0).gameObject.activeSelf)
        {
            playerIap.mPlayer[PlayerIndex].inAirSpeed = Players[PlayerIndex].inAirSpeedRotation;
        }
        if ((selecltionButton[n].transform.parent.name).Contains("WheeliePanel") &&
            !selecltionButton[n].transform.parent.GetChild(0).gameObject.activeSelf)
        {
            playerIap.mPlayer[PlayerIndex].wheelieSpeed = Players[PlayerIndex].WheelieStrength;
        }
        if ((selecltionButton[n].transform.parent.name).Contains("LeanSpeedPanel") &&
            !selecltionButton[n].transform.parent.GetChild(0).gameObject.activeSelf)
        {
            playerIap.mPlayer[PlayerIndex].leanSpeed = Players[PlayerIndex].leanSpeed;
        }
        // Saving then loading replaces playerIap with the deserialized copy, so the applied values
        // on screen match what is stored.
        SaveData();
        Load();
    }

    void SaveData()
    {
        SaveGame.Save<PlayerIAP>("PlayerStat", playerIap);
        // This flag makes Start, and MyGameManager's, load the saved stats on later visits.
        PlayerPrefs.SetInt("hasPurchasedOnce", 1);
    }

    public void Load()
    {
        // When no save exists, playerIap keeps its current values.
        if (SaveGame.Exists("PlayerStat"))
        {
            playerIap = SaveGame.Load<PlayerIAP>("PlayerStat", new PlayerIAP());
            Debug.Log("Data is loaded");
        }
    }

    /// <summary>
    /// Refreshes cash from DBManager and the current bike's chosen levels and their prices. Both
    /// the Set* steps and the bike changes call it.
    /// </summary>
    void UpdateScore()
    {
        Text_Cash.text = DBManager.GetFunds("cash").ToString();
        Text_speed.text = Players[PlayerIndex].speed.ToString();
        Text_groundWeightFactor.text = Players[PlayerIndex].groundWeightFactor.ToString();
        Text_inAirSpeedRotation.text = Players[PlayerIndex].inAirSpeedRotation.ToString();
        Text_WheelieStrength.text = Players[PlayerIndex].WheelieStrength.ToString();
        Text_leanSpeed.text = Players[PlayerIndex].leanSpeed.ToString();

        Text_speedPrice.text = Players[PlayerIndex].speedPrice.ToString();
        Text_groundWeightFactorPrice.text = Players[PlayerIndex].groundWeightFactorPrice.ToString();
        Text_inAirSpeedRotationPrice.text = Players[PlayerIndex].inAirSpeedRotationPrice.ToString();
        Text_WheelieStrengthPrice.text = Players[PlayerIndex].WheelieStrengthPrice.ToString();
        Text_leanSpeedPrice.text = Players[PlayerIndex].leanSpeedPrice.ToString();
    }
    #region AllListeners
    void AllListeners()
    {
        selecltionButton[0].onClick.AddListener(() => { ButtonHandler(Players[PlayerIndex].speedPrice, 0); });
        selecltionButton[1].onClick.AddListener(() => { ButtonHandler(Players[PlayerIndex].groundWeightFactorPrice, 1); });
        selecltionButton[2].onClick.AddListener(() => { ButtonHandler(Players[PlayerIndex].inAirSpeedRotationPrice, 2); });
        selecltionButton[3].onClick.AddListener(() => { ButtonHandler(Players[PlayerIndex].WheelieStrengthPrice, 3); });
        selecltionButton[4].onClick.AddListener(() => { ButtonHandler(Players[PlayerIndex].leanSpeedPrice, 4); });
        // Slots 5 and 6 pass the texture prices through the same buy-then-apply path as the stats.
        selecltionButton[5].onClick.AddListener(() => { ButtonHandler(Players[PlayerIndex].motorcycleTexturePrice, 5); });
        selecltionButton[6].onClick.AddListener(() => { ButtonHandler(Players[PlayerIndex].bikerTexturePrice, 6); });
    }
    #endregion

    public void PlaySound()
    {
        // Plays at the main camera's position at half volume, so a scene without a camera tagged
        // MainCamera cannot play it.
        AudioSource.PlayClipAtPoint(Sound_Touch, Camera.main.transform.position, 0.5f);
    }
    public void Next(){
        PlaySound();
		// The old bike is hidden before the index moves, so only the selected bike is visible.
		Players[PlayerIndex].player.SetActive(false);
		PlayerIndex++;
        // Wraps past the last bike: with two bikes, index 1 becomes 0.
        if (PlayerIndex > Players.Length - 1)
        {
            PlayerIndex = 0;
        }
        Players[PlayerIndex].player.SetActive(true);
        UpdateScore();
    }

	public void Prev(){
        PlaySound();
		Players[PlayerIndex].player.SetActive(false);
        PlayerIndex--;
        // Wraps below zero to the last bike: with two bikes, 0 becomes 1.
        if (PlayerIndex < 0)
        {
            PlayerIndex = Players.Length - 1;
        }
        Players[PlayerIndex].player.SetActive(true);
        UpdateScore();
    }

    #region Buying_Functions
    /// <summary>
    /// Only opens a confirmation or the not-enough panel. Cash is taken in Buy_Yes, and either
    /// branch hides the Buy button.
    /// </summary>
    public void Buy()
    {
        PlaySound();
        if (totalScore >= Players[PlayerIndex].price)
        {
            BuyCanvas.SetActive(true);
            BuyButton.SetActive(false);
        }
        else
        if (totalScore < Players[PlayerIndex].price)
        {
            NotEnough.SetActive(true);
            BuyButton.SetActive(false);
        }
    }

    public void Buy_Yes()
    {
        PlaySound();

        // Cash is re-read from DBManager, reduced by the price and read back. No funds check
        // happens here, so Buy_Yes relies on Buy having opened the confirmation only when cash
        // sufficed.
        totalScore = DBManager.GetFunds("cash");
        DBManager.SetFunds("cash", totalScore - Players[PlayerIndex].price);
        totalScore = DBManager.GetFunds("cash");
        Text_Cash.text = totalScore.ToString();
        // Setting this flag is what the per-frame check in Update sees as ownership.
        PlayerPrefs.SetInt(Players[PlayerIndex].player.name, 1);

        BuyCanvas.SetActive(false);
    }

    public void Buy_No()
    {
        PlaySound();
        BuyCanvas.SetActive(false);
    }

    // Video Watch Part
    public void WatchVideo_Yes()
    {
        PlaySound();
        // The interstitial is requested only when ShowRewardedAds returns true. The bonus itself
        // is paid from RewardedAdCompletedHandler.
        if (AdsSequence.instance.ShowRewardedAds(3))// reward ad when we watch online video
        {
            AdsSequence.instance.ShowInterstitialAds(3);
        }
    }

    public void WatchVideo_Cancel()
    {
        PlaySound();

        NotEnough.SetActive(false);
		// Restores the Buy button that Buy hid.
		BuyButton.SetActive(true);
    }

    #endregion
    public void PlayLevel()
    {
        PlaySound();
        // LoadScene without additive mode takes effect at the next frame, so the lines after it
        // still run in this one.
        SceneManager.LoadScene(levelToLoad);
        PlayerPrefs.SetInt("PlayerIndex", PlayerIndex);
        print(PlayerIndex);
        AdsSequence.instance.ShowInterstitialAds(0);

    }

    public void HomeButton()
    {
        PlaySound();
        SceneManager.LoadScene("MainMenu");
        // The interstitial is skipped once the "no_ads" product is marked purchased in DBManager.
        if (!DBManager.isPurchased("no_ads"))
        {
            AdsSequence.instance.ShowInterstitialAds(1);
        }
    }

    public void InterstitialAdCompletedHandler(InterstitialAdNetwork network, AdLocation location)
    {
        // Pays only if a rewarded ad has already set the reward flag.
        ifVideoWatched();
    }

    public void RewardedAdCompletedHandler(RewardedAdNetwork network, AdLocation locatio)
    {
        // The flag is set before the shared payout path runs, which lets the same method serve
        // both ad types.
        reward = true;
        ifVideoWatched();
    }

    public void ifVideoWatched()
    {
        if (reward)
        {
            // Re-reads cash, adds VidoeWatchBonus and reads it back. For example, 1200 in cash
            // with the default 500 bonus becomes 1700.
            totalScore = DBManager.GetFunds("cash");
            DBManager.SetFunds("cash", totalScore + VidoeWatchBonus);
            totalScore = DBManager.GetFunds("cash");
            Text_Cash.text = totalScore.ToString();

            NotEnough.SetActive(false);
            // Clearing the flag stops a later interstitial completion from paying the bonus again.
            reward = false;
        }
    }

    public void Exit()
    {
        Application.Quit();
    }
    public void Rate()
    {
        // Opens the game's store page in the browser or store app.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.bike.stunts.delivery");
    }
    public void more()
    {
        // Opens the developer's store page.
        Application.OpenURL("https://play.google.com/store/apps/developer?id=ExampleStudio");
    }

    public void ifVideoNotWatched()
    {
        // Closes the not-enough panel with no bonus and, unlike WatchVideo_Cancel, leaves the Buy
        // button hidden.
        NotEnough.SetActive(false);
    }

    public void UnlockAllPlayers()
    {
        // Only starts the store purchase. The result arrives through the purchase events
        // subscribed in OnEnable.
        IAPManager.PurchaseProduct("unlock_all_players");
    }

    public void PurchaseFailed(string error)
    {
        Debug.Log(error);
    }

    public void PurchaseSuccess(string id)
    {
        Debug.Log("puchase success");
        // Matches by substring, so any product id containing this text unlocks every bike.
        if (id.Contains("unlock_all_players"))
        {
            OnSuccess();
        }
    }

    void OnSuccess()
    {
        // Sets the owned flag for every bike in Players, keyed by each GameObject's name.
        for (int i = 0; i < Players.Length; i++)
        {
            PlayerPrefs.SetInt(Players[i].player.name, 1);
        }

        // Reloading the scene reruns Start, which resets PlayerIndex to 0 and re-reads cash.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
