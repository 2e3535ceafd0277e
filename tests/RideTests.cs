using SIS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RideTests : GameTest
{
    [Fact]
    public void LevelStartPlacesTheChosenLevelAndBikeTypesTheInstructionAndOkStartsTheClock()
    {
        Do("click Play", "click 1", "click Play");

        Assert.True(Find("Level1") && !Find("Level2") && !Find("Bike2"));
        Assert.Equal(new Vector3(0f, 1f, 0f), Find("Bike1").transform.position);
        Assert.Equal(18f, Find("Environment").transform.eulerAngles.y);
        string instruction = MyGameManager.instance.playerData[0].Instruction;
        Do("wait 0.5");
        // Half a second in, only part of the instruction has been typed.
        Assert.InRange(Text("InstructionText").Length, 5, 15);
        Do("wait 4");
        Assert.Equal(instruction, Text("InstructionText"));
        Assert.True(!Find("LevelPause") && !Find("Controls") && Text("Time") == "");

        Do("click OK");
        Assert.True(Find("LevelPause") && Find("Controls") && !Find("Instruction"));
        Assert.Equal("01:59", Text("Time"));
    }

    [Fact]
    public void TheClockRunsDownAndAtZeroTheLevelFails()
    {
        Ride();
        Do("wait 2");
        Assert.Equal("01:57", Text("Time"));
        Assert.Null(Find("LevelFailed"));

        // The clock shows 01:57, 117 seconds left, so advancing 118 seconds carries it past zero.
        EngineHost.Frame(118f);
        Do("wait 3");
        Assert.True(Find("LevelFailed") && Text("Time") == "00:00");
        // Once failed, the panel is not forced back over the next one.
        Do("enter Bike1 Ground");
        Assert.True(Find("Settings") && !Find("LevelFailed"));
    }

    [Fact]
    public void PauseFreezesTheClockAndResumeRestartsItWithAnAd()
    {
        Ride();
        Do("click LevelPause", "wait 2");
        // With timeScale at 0 the two seconds of waiting never reach the clock, so it still reads
        // 01:59.
        Assert.True(Find("Pause") && Time.timeScale == 0f && Text("Time") == "01:59");

        Do("click Resume", "wait 1");
        Assert.True(!Find("Pause") && Find("LevelPause") && Text("Time") == "01:58");
        Assert.Equal(4, Interstitials);

        Do("click Setting", "wait 1");
        Assert.True(Find("Settings") && Text("Time") == "01:58");
    }

    [Fact]
    public void RestartMenuAndStoreLeaveTheRideAndRestartSetsTheCountersBack()
    {
        Ride();
        // Both counters are raised first so that their reset to 0 after Restart can be seen.
        Do("enter Bike1 Checkpoint1", "turn Bike1 360", "click LevelPause", "click Restart");
        Assert.Equal("MainScene", Scene);
        Assert.Equal(0, MyGameManager.checkPointCounter);
        Assert.Equal(0, MyGameManager.flipCounter);
        Assert.Equal(4, Interstitials);

        Do("click OK", "click LevelPause", "click Menu");
        Assert.Equal("LevelSelection", Scene);
        // Interstitials counts across the whole test: 4 after Restart, 6 after Menu.
        Assert.Equal(6, Interstitials);

        Do("click 1", "click Play", "click OK", "click Store");
        Assert.Equal("IAP", Scene);
    }

    [Fact]
    public void CheckpointsCountOnceAndEachWholeTurnIsAFlip()
    {
        Ride();
        // The repeated Checkpoint1 and the entry by Ground must not count, which leaves 2.
        Do("enter Bike1 Checkpoint1", "enter Bike1 Checkpoint1", "enter Bike1 Checkpoint2", "enter Ground Checkpoint1");
        Assert.Equal(2, MyGameManager.checkPointCounter);
        Assert.True(MyGameManager.isCheckPoint);

        Do("turn Bike1 350");
        Assert.Equal(0, MyGameManager.flipCounter);
        // The first 350 degrees fall short of a whole turn. The extra 10 complete one, and -720
        // adds two more turned the other way, for 3 in all.
        Do("turn Bike1 10", "turn Bike1 -720");
        Assert.Equal(3, MyGameManager.flipCounter);
    }

    [Fact]
    public void ACrashAfterACheckpointRevivesOnAWatchedVideoOrFailsWhenTheBarRunsOut()
    {
        Ride();
        Do("enter Bike1 Checkpoint1", "enter Bike1 Ground");
        Assert.NotNull(Find("Revive"));
        Do("wait 1");
        Assert.InRange(Get<Image>("ReviveBar").fillAmount, 0.7f, 0.8f);
        string stopped = Text("Time");

        Do("click WatchVideoToRevive", "wait 1");
        var bike = Find("Bike1(Clone)");
        Assert.True(bike && !Find("Bike1") && !Find("Revive"));
        Assert.Equal(new Vector3(100f, 0f, 0f), bike.transform.position);
        Assert.Same(bike.transform, Get<SmoothFollow>("Main Camera").target);
        // The clock runs again after the revive, so it has moved on from the value read during the
        // offer.
        Assert.NotEqual(stopped, Text("Time"));

        Do("enter \"Bike1(Clone)\" Ground", "wait 5");
        Assert.True(Find("Settings") && !Find("Revive"));
    }

    [Fact]
    public void ACrashWithoutACheckpointGoesThroughSettingsAndTheOfferToLevelFailed()
    {
        Ride();
        Do("enter Bike1 Ground");
        Assert.True(Find("Settings") && !Find("Revive"));
        Do("click SettingCanel");
        Assert.NotNull(Find("Purchase"));
        Do("click UnlockAllPlayersLater");
        Assert.True(Find("LevelFailed") && !Find("Purchase"));
    }

    [Fact]
    public void TheFinishPlaysTheCutSceneScoresOnceAndNextRecordsTheStars()
    {
        Ride();
        // The 1080-degree turn makes 3 flips and both checkpoints are hit, which gives the 3 / 3
        // and 2 / 2 read on the LevelUp panel.
        Do("enter Bike1 Checkpoint1", "enter Bike1 Checkpoint2", "turn Bike1 1080", "enter Bike1 Finish");
        Assert.True(Find("Fade") && Get<Animator>("Fade").enabled);

        Do("wait 3");
        Assert.True(Find("PizzaStory") && !Find("Fade") && !Find("TrafficCarsContainer") && !Find("Bike1"));
        Assert.Same(Find("PizzaStory").transform, Get<SmoothFollow>("Main Camera").target);

        Do("wait 5");
        Assert.True(Get<AudioSource>("Game").isPlaying && Find("effect(Clone)"));

        Do("wait 3");
        Assert.NotNull(Find("LevelUp"));
        Assert.Equal("3 / 3", Text("Flips"));
        Assert.Equal("2 / 2", Text("CheckPoints"));
        Assert.InRange(Cash, 290, 300);
        Assert.Equal(Cash.ToString(), Text("TotalScore"));
        Assert.Equal(MyGameManager.LevelStatus.Best, MyGameManager.instance.status);

        Do("click Next");
        Assert.Equal("LevelSelection", Scene);
        Assert.True(Get<Levels>("1").Stars[2].activeSelf && Get<Button>("2").interactable);
    }

    [Fact]
    public void TheLessStarsMessageShowsItsPanel()
    {
        Ride();
        Assert.Null(Find("LessStars"));
        // SendMessage finds the method by its name string, so renaming ShowLessStartMessage breaks
        // this test only at run time.
        Find("GameManager").SendMessage("ShowLessStartMessage");
        Assert.NotNull(Find("LessStars"));
    }

    [Fact]
    public void TheTutorialShowsUntilItHasBeenDismissedOnce()
    {
        Ride();
        Assert.NotNull(Find("Tutorial"));
        // Restart reloads MainScene, and a tutorial already dismissed with GotIt is not shown
        // again.
        Do("click GotIt", "click LevelPause", "click Restart");
        Assert.Null(Find("Tutorial"));
    }

    [Fact]
    public void RateUsOpensTheStorePageAndRemoveAdsIsRefusedUnpaid()
    {
        Ride();
        // Two minutes pass, more than the 01:59 on the clock.
        EngineHost.Frame(120f);
        Do("click RateUs");
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.stuntrider", Printed);

        MyGameManager.instance.PanelButtons[12].onClick.Invoke();
        Assert.Contains("Purchase of no_ads failed", Printed);
        Assert.False(DBManager.isPurchased("no_ads"));
    }
}
