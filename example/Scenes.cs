// The game's four scenes, built in code as the scene files would hold them, with the real
// scripts of src/ wired as the inspector would wire them. What art a scene would hold is a blank
// placeholder; nothing here decides a game rule.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The garage builder is registered under "IAP", the name the level buttons' SceneName and the
    /// ride's StoreSceneName use. A builder runs only when a load finishes at the end of
    /// Engine.Frame, with the building counter raised, so Refresh does nothing until it returns.
    /// Then every root is refreshed, and scripts get Awake and OnEnable only after the whole scene
    /// exists.
    /// </summary>
    public static void Register()
    {
        EngineHost.RegisterScene("MainMenu", MainMenu);
        EngineHost.RegisterScene("LevelSelection", LevelSelection);
        EngineHost.RegisterScene("IAP", Garage);
        EngineHost.RegisterScene("MainScene", Ride);
    }

    /// <summary>
    /// The object starts as a root and SetParent then moves it. With active false, the object
    /// itself is off, so Program's Active walk skips it and its children, and so do Look and Click.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
        => Obj(name, parent, active).AddComponent<T>();

    /// <summary>
    /// Every button gets an Image, as a UI button carries its graphic. A null onClick leaves the
    /// listener list empty, for buttons that a script reaches through a field such as PanelButtons
    /// or selecltionButton rather than through a listener.
    /// </summary>
    static Button Btn(string name, Transform parent, UnityAction onClick)
    {
        var button = Add<Button>(name, parent);
        button.gameObject.AddComponent<Image>();
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    static TextMeshProUGUI Tmp(string name, Transform parent) => Add<TextMeshProUGUI>(name, parent);

    /// <summary>A panel whose button, named after what it does, calls action(1) and hides the panel.</summary>
    static GameObject OneTimePanel(string name, Transform parent, string button, Action<int> action)
    {
        // Listeners run in the order they were added, so action(1) runs before the panel turns
        // off. The panel starts active and is only deactivated, never destroyed. For example,
        // "click OK" in LevelSelection calls InstructionPanelFinish(1) and then hides Instruction.
        var panel = Obj(name, parent);
        Btn(button, panel.transform, () => action(1)).onClick.AddListener(() => panel.SetActive(false));
        return panel;
    }

    static void MainMenu()
    {
        // Ads stays a root object because Engine's DontDestroyOnLoad keeps only roots and logs an
        // error for a child. A kept root survives the clearing of roots when the next scene loads.
        var ads = Obj("Ads");
        ads.AddComponent<AdsSequence>();
        ads.AddComponent<DontDestroyOnLoadScritpt>();
        Btn("Play", null, null).gameObject.AddComponent<SceneToLoad>().SceneName = "LevelSelection";
        // Panel and Child are made with a RectTransform instead of through Obj. A GameObject made
        // from a name alone gets a plain Transform, and the casts below need a RectTransform.
        var panel = new GameObject("Panel", typeof(RectTransform));
        var child = new GameObject("Child", typeof(RectTransform));
        child.transform.SetParent(panel.transform);
        ((RectTransform)child.transform).sizeDelta = new Vector2(800f, 100f);
        panel.AddComponent<ContainerWiddth>().Child = (RectTransform)child.transform;
        var loading = Obj("Loading");
        loading.AddComponent<loadingPanel>();
        loading.AddComponent<Loading>();
    }

    static void LevelSelection()
    {
        var canvas = Obj("Canvas").transform;
        var manager = Add<LevelManger>("LevelManager", canvas);
        // TotalLevels, SceneName and icon each hold ten entries, one per level. Every level's
        // scene is IAP, so a level leads to the garage first. Level i gets the sprite named
        // "Level" + i, at index i - 1: level 3 gets "Level3" at index 2.
        manager.TotalLevels = 10;
        manager.zigzag = true;
        manager.icons = false;
        manager.SceneName = Enumerable.Repeat("IAP", 10).ToArray();
        manager.icon = Enumerable.Range(1, 10).Select(i => new Sprite { name = "Level" + i }).ToArray();
        manager.IconPrefab = LevelButton();
        manager.parentFirst = Obj("Icons", canvas).transform;
        manager.parentSecond = Obj("Zigzag", canvas).transform;
        manager.LoadingPanel = Obj("Loading", canvas, false);
        manager.OneTimeInstructionPanel = OneTimePanel("Instruction", canvas, "OK", manager.InstructionPanelFinish);
        // lessStars and LessStarPanel are the same object, so SuccessEvent shows the panel that
        // LevelManger holds.
        var lessStars = manager.LessStarPanel = Obj("LessStars", canvas, false);
        manager.SuccessEvent.AddListener(() => lessStars.SetActive(true));
        // Each button is named after the manager method it calls, so "click Reset" calls
        // manager.Reset.
        Btn("MainMenu", canvas, manager.MainMenu);
        Btn("Reset", canvas, manager.Reset);
        Btn("UnlockAllLevels", canvas, manager.UnlockAllLevels);
    }

    static GameObject LevelButton()
    {
        var root = Obj("LevelButton");
        var levels = root.AddComponent<Levels>();
        levels.btn = root.AddComponent<Button>();
        // The button starts not interactable, and Program's Click passes over such buttons. A copy
        // answers a click only once its interactable flag is true.
        levels.btn.interactable = false;
        // The listener's target is the Levels component on this root. Engine's Instantiate rebinds
        // listeners whose target was copied, so each copied button calls its own Levels.Play and
        // not the prefab's.
        levels.btn.onClick.AddListener(levels.Play);
        var image = root.AddComponent<Image>();
        image.sprite = new Sprite { name = "Frame" };
        levels.LevelNo = Add<Text>("LevelNo", root.transform, false);
        // LevelNo, the three stars and CurrentLevel start inactive, and LockIcon starts active.
        levels.Stars = Enumerable.Range(1, 3).Select(i => Obj("Star" + i, root.transform, false)).ToArray();
        levels.CurrentLevel = Obj("CurrentLevel", root.transform, false);
        levels.LockIcon = Obj("LockIcon", root.transform);
        levels.LevelImage = Add<Image>("LevelImage", Obj("1", root.transform).transform);
        levels.selectableImages = new[] { image };
        // A prefab is outside every scene. It gets no Awake or Start, GameObject.Find and Look
        // don't see it, and only its Instantiate copies take part in the scene.
        EngineHost.KeepAsPrefab(root);
        return root;
    }

    static void Garage()
    {
        var canvas = Obj("Canvas").transform;
        var camera = Add<Camera>("Main Camera");
        camera.gameObject.tag = "MainCamera";
        var garage = Add<InAppPurchase>("Garage");
        // Players[0] costs 0 and Players[1] costs 1000. Both bike objects start inactive.
        garage.Players = new[] { Bike(Obj("Bike1", null, false), 0), Bike(Obj("Bike2", null, false), 1000) };
        var asset = ScriptableObject.CreateInstance<PlayerIAP>();
        asset.mPlayer = new[] { BikeStats(), BikeStats() };
        // playerIap is a private field, so it is set by reflection as the serializer would set it.
        // If the field is renamed, GetField returns null and this line throws while the scene
        // builds.
        typeof(InAppPurchase).GetField("playerIap", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(garage, asset);

        // Each row names its panel, the prefix of its children's names, and the garage method its
        // Down and Up buttons call with false and true. The two texture rows have no method.
        var rows = new (string panel, string prefix, Action<bool> step)[]
        {
            ("SpeedPanel", "Speed", garage.SetSpeed), ("GroundWeightFactorPanel", "Weight", garage.SetgroundWeightFactor),
            ("InAirPanel", "InAir", garage.SetinAirSpeedRotation), ("WheeliePanel", "Wheelie", garage.SetWheelieStrength),
            ("LeanSpeedPanel", "Lean", garage.SetleanSpeed), ("MotorcycleTexturePanel", "MotorcycleTexture", null),
            ("BikerTexturePanel", "BikerTexture", null),
        };
        var values = new List<TextMeshProUGUI>();
        var prices = new List<TextMeshProUGUI>();
        var select = new List<Button>();
        // The order of rows fixes the indices of values, prices and select. The tuple assignments
        // below read those indices as Speed, Weight, InAir, Wheelie, Lean, MotorcycleTexture and
        // BikerTexture, so reordering rows changes which field gets which text.
        foreach (var (panelName, prefix, step) in rows)
        {
            var row = Obj(panelName, canvas).transform;
            Obj("Lock", row);
            var button = Btn(prefix + "Select", row, null);
            Tmp("Label", button.transform);
            select.Add(button);
            values.Add(Tmp(prefix + "Value", row));
            if (step != null)
            {
                // Each iteration has its own deconstructed step, so every row's buttons call that
                // row's setter. For example, "click SpeedUp" calls SetSpeed(true).
                Btn(prefix + "Down", row, () => step(false));
                Btn(prefix + "Up", row, () => step(true));
            }
            else
            {
                // The texture rows get plain objects named Down and Up. They can't be clicked,
                // because Click looks only for a Button.
                Obj(prefix + "Down", row);
                Obj(prefix + "Up", row);
            }
            prices.Add(Tmp(prefix + "Price", row));
        }
        garage.selecltionButton = select.ToArray();
        (garage.Text_speed, garage.Text_groundWeightFactor, garage.Text_inAirSpeedRotation, garage.Text_WheelieStrength,
            garage.Text_leanSpeed, garage.Text_motorcycleTexture, garage.Text_bikerTexture) = (values[0], values[1], values[2], values[3], values[4], values[5], values[6]);
        (garage.Text_speedPrice, garage.Text_groundWeightFactorPrice, garage.Text_inAirSpeedRotationPrice, garage.Text_WheelieStrengthPrice,
            garage.Text_leanSpeedPrice, garage.Text_motorcycleTexturePrice, garage.Text_bikerTexturePrice) = (prices[0], prices[1], prices[2], prices[3], prices[4], prices[5], prices[6]);
        garage.speedImg = Add<Image>("SpeedFill", canvas);
        garage.weightImg = Add<Image>("WeightFill", canvas);
        garage.airRotImg = Add<Image>("InAirFill", canvas);
        garage.wheelieImg = Add<Image>("WheelieFill", canvas);
        garage.leanImg = Add<Image>("LeanFill", canvas);
        garage.Text_Cash = Tmp("Cash", canvas);
        garage.Text_Price = Tmp("Price", canvas);

        Btn("Next", canvas, garage.Next);
        Btn("Prev", canvas, garage.Prev);
        garage.BuyButton = Btn("Buy", canvas, garage.Buy).gameObject;
        garage.PlayButton = Btn("Play", canvas, garage.PlayLevel).gameObject;
        Btn("Home", canvas, garage.HomeButton);
        Btn("Exit", canvas, garage.Exit);
        Btn("Rate", canvas, garage.Rate);
        Btn("More", canvas, garage.more);
        Btn("UnlockAllPlayers", canvas, garage.UnlockAllPlayers);
        // BuyCanvas and NotEnough start inactive, so Click can't reach Yes, No, WatchVideo or
        // Cancel until their panel is activated.
        garage.BuyCanvas = Obj("BuyCanvas", canvas, false);
        Btn("Yes", garage.BuyCanvas.transform, garage.Buy_Yes);
        Btn("No", garage.BuyCanvas.transform, garage.Buy_No);
        garage.NotEnough = Obj("NotEnough", canvas, false);
        Btn("WatchVideo", garage.NotEnough.transform, garage.WatchVideo_Yes);
        Btn("Cancel", garage.NotEnough.transform, garage.WatchVideo_Cancel);
        garage.tutorial = OneTimePanel("Tutorial", canvas, "GotIt", garage.SetTutorial);
        garage.Sound_Touch = new AudioClip { name = "touch" };
    }

    /// <summary>
    /// Every stat starts at 50 and every stat upgrade costs 100, except lean, which starts at 3.
    /// The texture upgrades cost 200. Only the bike's own price differs between callers.
    /// </summary>
    static InAppPurchase.IAP Bike(GameObject player, int price) => new InAppPurchase.IAP
    {
        player = player, price = price,
        speed = 50, speedPrice = 100, groundWeightFactor = 50, groundWeightFactorPrice = 100,
        inAirSpeedRotation = 50, inAirSpeedRotationPrice = 100, WheelieStrength = 50, WheelieStrengthPrice = 100,
        leanSpeed = 3, leanSpeedPrice = 100,
        motorcycleTexture = new Texture(), motorcycleTexturePrice = 200, bikerTexture = new Texture(), bikerTexturePrice = 200,
    };

    /// <summary>
    /// These hold the same starting values as Bike. Garage gives one of these per bike, in the
    /// order of Players.
    /// </summary>
    static PlayerIAP.IAPItem BikeStats() => new PlayerIAP.IAPItem { speed = 50, weight = 50, inAirSpeed = 50, wheelieSpeed = 50, leanSpeed = 3 };

    static void Ride()
    {
        var game = Obj("Game");
        game.AddComponent<AudioSource>();
        var manager = Add<MyGameManager>("GameManager", game.transform);
        manager.MenuSeceneName = "LevelSelection";
        manager.StoreSceneName = "IAP";
        manager.clips = new[] { new AudioClip { name = "level up" } };
        manager.stringShowTime = 0.05f;
        // Level is called with 1 through 10, so playerData[i] is the level numbered i + 1.
        manager.playerData = Enumerable.Range(1, 10).Select(Level).ToArray();
        manager.Envoironment = Obj("Environment");
        // The ground is found by its name. Motorcycle_Controller calls ReviveSession for any
        // trigger whose name contains "Ground", so "enter Bike1 Ground" starts a revive.
        Add<Collider>("Ground");
        // Both bikes are built inactive. Their Motorcycle_Controller sets instance only in Start,
        // so neither claims it before it is activated and started.
        manager.Player = new[] { RideBike("Bike1"), RideBike("Bike2") };
        var camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // The camera follows Player[0] at first. Checkpoint.Reset later points it at the copied
        // bike.
        camera.AddComponent<SmoothFollow>().target = manager.Player[0].transform;
        var pizza = Add<PizzaScene>("PizzaStory", null, false);
        pizza.pizza1 = Obj("Pizza1", pizza.transform);
        pizza.pizza2 = Obj("Pizza2", pizza.transform, false);
        manager.PizzaStory = pizza.gameObject;
        manager.fadePanel = Obj("Fade", null, false);
        // Engine sends OnAnimatorIK only to scripts on an object whose Animator is enabled, so
        // Fade's disabled Animator gets none until it is turned on.
        manager.fadePanel.AddComponent<Animator>().enabled = false;
        Add<TSTrafficLightGroupManager>("TrafficCarsContainer");
        var stunts = Obj("Stunts").transform;
        var ramp = Add<StuntsActivation>("Ramp", stunts);
        ramp.gameObject.AddComponent<Collider>();
        ramp.previous = Add<Animator>("RampBefore", stunts).gameObject;
        ramp.next = Add<Animator>("RampAfter", stunts).gameObject;
        ramp.previous.GetComponent<Animator>().enabled = ramp.next.GetComponent<Animator>().enabled = false;
        var wood = Obj("wood", stunts);
        wood.AddComponent<Rigidbody>().isKinematic = true;
        wood.AddComponent<Collider>();
        Add<Collider>("Wind", stunts);

        // PanelButtons in the order of AllButtonClickHandler's indices, each named after what it calls.
        var canvas = Obj("Canvas").transform;
        // The list receives buttons in creation order: RateUs 0, Next 1, RateUs 2, Restart 3, Menu
        // 4, Menu 5, Restart 6, Resume 7, WinRateNow 8, WinRateLater 9, UnlockAllPlayersNow 10,
        // UnlockAllPlayersLater 11, RemoveAdsNow 12, RemoveAdsLater 13, WatchVideoToRevive 14,
        // SettingCanel 15, LevelPause 16, Store 17, Setting 18, OK 19. Adding a button shifts
        // every later index.
        var buttons = new List<Button>();
        GameObject Panel(string name, params string[] names)
        {
            // Every panel starts active. Where names repeat (RateUs, Restart, Menu), Click takes
            // the first active one in scene order.
            var panel = Obj(name, canvas);
            buttons.AddRange(names.Select(n => Btn(n, panel.transform, null)));
            return panel;
        }
        manager.LevelUpPanel = Panel("LevelUp", "RateUs", "Next");
        var levelUp = manager.LevelUpPanel.transform;
        manager.currentFlipsTxt = Tmp("Flips", levelUp);
        manager.completeTimeTxt = Tmp("CompleteTime", levelUp);
        manager.earnedCheckPointsTxt = Tmp("CheckPoints", levelUp);
        manager.levelScoreTxt = Tmp("LevelScore", levelUp);
        manager.totalScoreTxt = Tmp("TotalScore", levelUp);
        manager.StarsImage = Enumerable.Range(1, 3).Select(i => Add<Image>("StarImage" + i, levelUp)).ToArray();
        manager.LevelFailPanel = Panel("LevelFailed", "RateUs", "Restart", "Menu");
        manager.LevelPausePanel = Panel("Pause", "Menu", "Restart", "Resume");
        manager.WinRatePanel = Panel("WinRate", "WinRateNow", "WinRateLater");
        manager.PurchasePanel = Panel("Purchase", "UnlockAllPlayersNow", "UnlockAllPlayersLater");
        manager.AdRemovePanel = Panel("RemoveAds", "RemoveAdsNow", "RemoveAdsLater");
        manager.RevivePanel = Panel("Revive", "WatchVideoToRevive");
        manager.reviveImg = Add<Image>("ReviveBar", manager.RevivePanel.transform);
        manager.SettingPanel = Panel("Settings", "SettingCanel");
        var hud = Panel("HUD", "LevelPause", "Store", "Setting").transform;
        manager.timeText = Tmp("Time", hud);
        manager.flipScoreText = Tmp("FlipScore", hud);
        manager.InstructionPanel = Obj("Instruction", canvas);
        manager.instructionText = Tmp("InstructionText", manager.InstructionPanel.transform);
        // OK goes last, at index 19, after the HUD buttons.
        buttons.Add(Btn("OK", manager.InstructionPanel.transform, null));
        manager.PanelButtons = buttons.ToArray();
        manager.LessSartPanel = Obj("LessStars", canvas, false);
        manager.MainControls = Obj("Controls", canvas, false);
        // LeftRightAnimation.ins is read when the button is clicked, not when the scene is built.
        // By then the rider's script has run. Controls starts inactive.
        Btn("Left", manager.MainControls.transform, () => LeftRightAnimation.ins.Left());
        Btn("Right", manager.MainControls.transform, () => LeftRightAnimation.ins.Right());
        manager.tutorialPanel = OneTimePanel("Tutorial", canvas, "GotIt", manager.SetTutorial);
    }

    static PlayerData Level(int number)
    {
        var level = Obj("Level" + number, null, false);
        var start = Obj("StartPosition", level.transform);
        start.transform.position = new Vector3(0f, 1f, 0f);
        var turn = Obj("EnvironmentTurn", level.transform);
        // The y rotation grows by 18 degrees a level: level 3 turns 54 degrees and level 10 turns
        // 180.
        turn.transform.rotation = Quaternion.Euler(0f, 18f * number, 0f);
        for (int i = 1; i <= 2; i++)
        {
            var checkpoint = Obj("Checkpoint" + i, level.transform);
            checkpoint.transform.position = new Vector3(100f * i, 0f, 0f);
            // A checkpoint counts only a collider whose object holds Motorcycle_Controller.
            // Checkpoint1 sits at x 100 and Checkpoint2 at x 200.
            checkpoint.AddComponent<Checkpoint>();
            checkpoint.AddComponent<Collider>();
        }
        // The name contains "Finish", which is what Motorcycle_Controller checks before it calls
        // PreLevelUp.
        Add<Collider>("Finish", level.transform).transform.position = new Vector3(300f, 0f, 0f);
        // TotalCheckPoints is 2, matching the two checkpoints built above.
        return new PlayerData
        {
            Name = "Level " + number, Instruction = "Level " + number + ": ride to the door with the pizza in one piece.",
            Level = level, LevelStartPosition = start, EnvioronmentRatation = turn, TotalTime = 120, TotalFlips = 3, TotalCheckPoints = 2,
        };
    }

    static GameObject RideBike(string name)
    {
        var bike = Obj(name, null, false);
        bike.tag = "Player";
        // The collider and Motorcycle_Controller sit on the bike's root, so a trigger message sent
        // to the bike by name reaches the controller.
        bike.AddComponent<Collider>();
        bike.AddComponent<Motorcycle_Controller>();
        var wheel = Obj("front wheel", bike.transform);
        wheel.layer = 8;
        wheel.AddComponent<Collider>();
        Obj("back wheel", bike.transform);
        var body = Obj("Body", bike.transform);
        var rider = Obj("Rider", bike.transform);
        rider.AddComponent<Animator>();
        var animation = rider.AddComponent<LeftRightAnimation>();
        var handlebar = Obj("Handlebar", bike.transform);
        Obj("PizzaBox", bike.transform).transform.localPosition = new Vector3(-0.5f, 1f, 0f);
        Transform Point(string point, GameObject parent, float x, float y)
        {
            var target = Obj(point, parent.transform).transform;
            target.localPosition = new Vector3(x, y, 0f);
            return target;
        }
        // Both grips share one point on the handlebar, and both pegs share one point on the body.
        animation.leftIk = Point("LeftGrip", handlebar, 0.6f, 1.1f);
        animation.rightIK = Point("RightGrip", handlebar, 0.6f, 1.1f);
        animation.leftfootIK = Point("LeftPeg", body, 0f, 0.4f);
        animation.rightfootIK = Point("RightPeg", body, 0f, 0.4f);
        return bike;
    }
}
