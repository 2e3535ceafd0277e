using EasyMobile;
using UnityEngine;
using Xunit;

public class ComponentTests : GameTest
{
    [Fact]
    public void SceneToLoadsButtonLoadsItsScene()
    {
        Do("click Play");
        Assert.Equal("LevelSelection", Scene);
    }

    [Fact]
    public void ContainerWiddthTakesItsChildsWidthPlus200ASecondAfterStart()
    {
        var panel = (RectTransform)Find("Panel").transform;
        Do("wait 0.9");
        Assert.Equal(0f, panel.sizeDelta.x);
        Do("wait 0.2");
        Assert.Equal(1000f, panel.sizeDelta.x);
    }

    [Fact]
    public void TheLoadingPanelRemovesItselfTenSecondsAfterStart()
    {
        Do("wait 9.9");
        Assert.NotNull(Find("Loading"));
        Do("wait 0.2");
        Assert.Null(Find("Loading"));
    }

    [Fact]
    public void StuntPiecesAnimateDropAndLiftOnContact()
    {
        Ride();
        Do("hit \"front wheel\" Ramp");
        Assert.True(Get<Animator>("RampAfter").enabled && !Get<Animator>("RampBefore").enabled);
        Do("wait 0.5");
        Assert.True(Get<Animator>("RampBefore").enabled);

        Do("hit wood Ramp");
        Assert.False(Get<Rigidbody>("wood").isKinematic);
        Do("wait 1");
        Assert.Null(Find("wood"));

        Do("hit Wind Ramp", "wait 1");
        Assert.True(Find("Wind").transform.position.y > 5f);
        Do("enter Wind Ramp");
        Assert.Equal(1f, Find("Stunts").transform.position.y);
    }

    [Fact]
    public void TheRiderTurnsWithTheFlagsAndKeepsHandsAndFeetOnTheirTargets()
    {
        Ride();
        var rider = Get<Animator>("Rider");
        Assert.True(rider.GetBool("ideal"));
        Do("lean -1", "wait 0.05");
        Assert.True(rider.GetBool("leftturn") && !rider.GetBool("ideal"));
        Do("lean 1");
        Assert.True(rider.GetBool("rightturn") && !rider.GetBool("leftturn"));
        Do("lean 0");
        Assert.True(rider.GetBool("ideal") && !rider.GetBool("rightturn"));

        Assert.Equal(Find("LeftGrip").transform.position, rider.GetIKPosition(AvatarIKGoal.LeftHand));
        Assert.Equal(Find("RightPeg").transform.position, rider.GetIKPosition(AvatarIKGoal.RightFoot));
    }

    [Fact]
    public void ThePizzaCutScenesEventsSwapThePizzas()
    {
        Ride();
        var story = MyGameManager.instance.PizzaStory;
        story.SetActive(true);
        story.SendMessage("Pizza1Activation");
        story.SendMessage("Pizza2Activation");
        Assert.True(!Find("Pizza1") && Find("Pizza2"));
    }

    [Fact]
    public void DontDestroyOnLoadScritptKeepsItsObjectAcrossLoads()
    {
        var ads = Find("Ads");
        Do("click Play");
        Assert.Same(ads, Find("Ads"));
    }

    [Fact]
    public void AdsSequenceShowsAdsThatCompleteAFrameLater()
    {
        int interstitials = 0, rewarded = 0;
        Advertising.InterstitialAdCompleted += (network, location) => interstitials++;
        Advertising.RewardedAdCompleted += (network, location) => rewarded++;
        AdsSequence.instance.ShowInterstitialAds(1);
        Assert.True(AdsSequence.instance.ShowRewardedAds(3));
        Assert.Equal(0, interstitials + rewarded);

        Do("wait 0.02");
        Assert.Equal(1, interstitials);
        Assert.Equal(1, rewarded);
    }
}
