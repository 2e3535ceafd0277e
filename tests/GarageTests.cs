using System.IO;
using SIS;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageTests : GameTest
{
    static void Garage(int cash)
    {
        DBManager.SetFunds("cash", cash);
        Do("click Play", "click 1");
    }

    static string Label(string button) => Get<Button>(button).GetComponentInChildren<TextMeshProUGUI>().text;

    [Fact]
    public void BrowsingWrapsBothWaysAndShowsThePriceOrOwned()
    {
        Garage(0);
        Assert.Equal("Owned", Text("Price"));
        Assert.Equal(1, PlayerPrefs.GetInt("Bike1"));

        Do("click Next");
        Assert.True(Find("Bike2") && !Find("Bike1") && Find("Buy") && !Find("Play"));
        Assert.Equal("1000", Text("Price"));
        Do("click Next");
        Assert.True(Find("Bike1") && Find("Play"));
        Do("click Prev");
        Assert.NotNull(Find("Bike2"));
    }

    [Fact]
    public void BuyingABikeAsksFirstPaysOnYesAndSaysNotEnoughWhenShort()
    {
        Garage(999);
        Do("click Next", "click Buy");
        Assert.True(Find("NotEnough") && !Find("BuyCanvas"));
        Do("click Cancel", "click Home");

        Garage(1000);
        Do("click Next", "click Buy", "click No");
        Assert.True(!Find("BuyCanvas") && Cash == 1000);
        Do("click Buy", "click Yes");
        Assert.True(!Find("BuyCanvas") && Cash == 0 && Text("Price") == "Owned");
    }

    [Fact]
    public void SteppersKeepTheirRangeAndThePriceDoublesUpAndHalvesDown()
    {
        Garage(0);
        Assert.Null(Find("SpeedDown"));
        for (int i = 0; i < 6; i++)
            Do("click SpeedUp");
        Assert.True(Text("SpeedValue") == "75" && Text("SpeedPrice") == "3200" && !Find("SpeedUp"));
        Do("click SpeedDown");
        Assert.True(Text("SpeedValue") == "70" && Text("SpeedPrice") == "1600" && Find("SpeedUp"));

        for (int i = 0; i < 5; i++)
            Do("click LeanUp");
        Assert.True(Text("LeanValue") == "7" && Text("LeanPrice") == "1600" && !Find("LeanUp"));
    }

    [Fact]
    public void AStatLevelIsBoughtWithExactCashThenAppliedAndSaved()
    {
        Garage(200);
        Assert.Equal("Selected", Label("SpeedSelect"));
        Do("click SpeedUp");
        Assert.True(Label("SpeedSelect") == "Unlock" && Find("SpeedPanel").transform.GetChild(0).gameObject.activeSelf);

        Do("click SpeedSelect");
        Assert.True(Cash == 0 && Label("SpeedSelect") == "Select");
        Assert.Equal(0, PlayerPrefs.GetInt("hasPurchasedOnce"));
        Do("click SpeedSelect");
        Assert.Equal("Selected", Label("SpeedSelect"));
        Assert.Equal(0.55f, Get<Image>("SpeedFill").fillAmount, 3);
        Assert.Contains("\"speed\":55", File.ReadAllText(Path.Combine(DataPath, "PlayerStat")));

        Do("click WeightUp", "click WeightSelect");
        Assert.NotNull(Find("NotEnough"));
    }

    [Fact]
    public void ApplyingLeanLeavesAnUnboughtSpeedLevelAlone()
    {
        Garage(200);
        Do("click SpeedUp", "click LeanUp", "click LeanSelect", "click LeanSelect");
        string saved = File.ReadAllText(Path.Combine(DataPath, "PlayerStat"));
        Assert.Contains("\"leanSpeed\":4", saved);
        Assert.Contains("\"speed\":50", saved);
    }

    [Fact]
    public void SavedUpgradesAreAppliedToTheBikeAtLevelStart()
    {
        PlayerPrefs.SetInt("gameTutorial", 1);
        Garage(400);
        Do("click SpeedUp", "click SpeedSelect", "click Play");
        Assert.Equal(0f, Get<Motorcycle_Controller>("Bike1").speed);
        Assert.Null(Find("Tutorial"));

        Do("click OK", "click Store", "click SpeedUp", "click SpeedSelect", "click Play");
        Assert.Equal(55f, Get<Motorcycle_Controller>("Bike1").speed);
        Assert.Equal(3f, Get<Motorcycle_Controller>("Bike1").leanSpeed);
    }

    [Fact]
    public void AWatchedVideoPays500Once()
    {
        Garage(0);
        Do("click Next", "click Buy", "click WatchVideo", "wait 0.1");
        Assert.Equal(500, Cash);
        Assert.Equal("500", Text("Cash"));
        Assert.Null(Find("NotEnough"));
    }

    [Fact]
    public void PlayTakesTheChosenBikeAndTheOtherButtonsDoTheirPart()
    {
        Garage(1000);
        Assert.NotNull(Find("Tutorial"));
        Do("click GotIt", "click Rate", "click More", "click Exit");
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.bike.stunts.delivery", Printed);
        Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=ExampleStudio", Printed);
        Assert.True(EngineHost.QuitRequested);

        Do("click Home", "click Play", "click 1");
        Assert.Null(Find("Tutorial"));
        Do("click Next", "click Buy", "click Yes", "click Play");
        Assert.Equal("MainScene", Scene);
        Assert.True(Find("Bike2") && !Find("Bike1"));
    }

    [Fact]
    public void UnlockAllPlayersIsRefusedUnpaidAndOwnsEveryBikeWhenPaid()
    {
        Garage(0);
        Do("click UnlockAllPlayers", "click Next");
        Assert.Contains("Purchase of unlock_all_players failed", Printed);
        Assert.Equal("1000", Text("Price"));

        IAPManager.CompletePurchaseForTest("unlock_all_players");
        Do("wait 0.05", "click Next");
        Assert.Equal("Owned", Text("Price"));
    }
}
