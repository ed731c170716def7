/*
 * Plays whole game runs through the Game, Scenes and Host helpers and checks what results: which
 * truck spawns, camera distance, lights and flares, energy drain, coin pickups and saving, game
 * over, oil slides and ad logging. Each test starts with Game.Load, given a scene name and
 * optional key=value settings that later asserts read back from PlayerPrefs. It then moves the
 * player along z with Game.MoveTo, advances time with Scenes.Step, and reads state through
 * Game.Run, Game.Menu and scene objects.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class RunTests
{
    /// <summary>
    /// Only child lights named Head light are collected, so other lights on the truck stay out of
    /// the intensity and light shaft checks.
    /// </summary>
    static Light[] HeadLights { get { return Game.Player.GetComponentsInChildren<Light>().Where(l => l.name == "Head light").ToArray(); } }

    [Fact]
    public void TheSavedTruckStartsAHighwayNightRun()
    {
        // CarIndex=2 picks the third truck, hence Truck3(Clone); compared with the day test below,
        // the Night scene lights the headlights, adds shafts and the trail, and drops the sun
        // flare.
        Game.Load("Town_Highway_Night", "CarIndex=2");
        Assert.Equal("Truck3(Clone)", Game.Player.name);
        Assert.Equal(1, PlayerPrefs.GetInt("TotalHighwayPlays"));
        Assert.True(Game.Player.GetComponent<RCCCarControllerV2>().highwayMode);
        Assert.Equal(Game.Player.transform, RoadPooling.Instance.player);
        Assert.Equal(6.5f, Object.FindObjectOfType<VehicleCamera>().distance);
        Assert.All(HeadLights, l => Assert.Equal(1, l.intensity));
        // Index 1 is read because GetComponentsInChildren includes the light's own transform at
        // index 0, so the first child must be the shaft.
        Assert.All(HeadLights, l => Assert.Equal("LightShaft(Clone)", l.transform.GetComponentsInChildren<Transform>()[1].name));
        Assert.True(Game.Player.GetComponentInChildren<TrailRenderer>().enabled);
        Assert.Null(GameObject.Find("Sun").GetComponent<Light>().flare);
        Assert.False(Object.FindObjectOfType<FlareLayer>().enabled);
    }

    [Fact]
    public void ADayFreeRoamRunTakesTheTrucksCameraAndDarkHeadlights()
    {
        // The day free-roam run is the contrast case: camera distance 8 instead of 6.5, headlights
        // at zero, no shaft, no trail, and the sun keeps its flare.
        Game.Load("Town", "LensFlares=1");
        Assert.Equal(1, PlayerPrefs.GetInt("FreeRoamPlays"));
        Assert.Equal(8f, Object.FindObjectOfType<VehicleCamera>().distance);
        Assert.All(HeadLights, l => Assert.Equal(0, l.intensity));
        Assert.DoesNotContain(Game.Player.GetComponentsInChildren<Transform>(), t => t.name.StartsWith("LightShaft"));
        Assert.False(Game.Player.GetComponentInChildren<TrailRenderer>().enabled);
        Assert.NotNull(GameObject.Find("Sun").GetComponent<Light>().flare);
    }

    [Fact]
    public void EnergyDrainsWithSpeedAndItsEndIsGameOver()
    {
        Game.Load("Town_Highway", "PlayerCoins=500");
        Game.MoveTo(700);
        Scenes.Step("drive:25");
        Scenes.Step("wait:1");
        // After 25 seconds of driving and 1 of waiting, energy sits between 97 and 98, and
        // speeding has earned overspeed coins at the same time.
        Assert.InRange(Game.Run.totalEnergy, 97, 98);
        Assert.True(Game.Run.overSpeedCoins > 0);
        // The bar shows energy as a 0 to 1 fraction, compared to one decimal place.
        Assert.Equal(Game.Run.totalEnergy / 100, Game.Menu.totalEnergyBar.value, 1);
        // Setting energy just above 5 reaches the low battery warning within half a second, and
        // the 14 seconds after that run it out.
        Game.Run.totalEnergy = 5.1f;
        Scenes.Step("wait:0.5");
        Assert.NotNull(GameObject.Find("Low Battery SFX"));
        Scenes.Step("wait:14");
        int total = int.Parse(Game.Menu.gameoverCanvas.GetComponentInChildren<DisplayTotal>().GetComponent<Text>().text);
        Assert.True(total > 0);
        // Saved coins grow by exactly the displayed total, so the game over sum and the save use
        // the same number.
        Assert.Equal(500 + total, PlayerPrefs.GetInt("PlayerCoins"));
        Assert.False(Game.Menu.gameplayCanvas.activeSelf);
        // Game over freezes time, takes control away, keeps music playing and silences the
        // near-miss sound.
        Assert.Equal(0, Time.timeScale);
        Assert.False(Game.Player.GetComponent<RCCCarControllerV2>().canControl);
        Assert.True(GameObject.Find("Music").GetComponent<AudioSource>().enabled);
        Assert.False(GameObject.Find("NearMissSound").GetComponent<AudioSource>().enabled);
    }

    [Fact]
    public void TheSaveAddsStoredRunAndBonusCoinsTruncated()
    {
        Game.Load("Town", "PlayerCoins=1200");
        Scenes.Step("drive:20");
        Scenes.Step("wait:0.2");
        Game.Run.totalCoins = 350;
        Game.Run.overSpeedCoins = 12.6f;
        Game.MoveTo(3000);
        Scenes.Step("wait:4");
        // 1200 saved + 350 run coins + 12.6 overspeed truncated to 12 gives 1562, and the
        // displayed total 362 is 350 + 12.
        Assert.Equal(1562, PlayerPrefs.GetInt("PlayerCoins"));
        Assert.Equal("362", Game.Menu.gameoverCanvas.GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void BatteryAndCoinsAreTakenWithTheirLabels()
    {
        Game.Load("Town");
        Game.Run.totalEnergy = 50;
        foreach (float z in new[] { 60, 160, 260, 360, 460 })
            Game.MoveTo(z);
        // Four coin pickups add 25 + 50 + 100 + 500 = 675, the other pickup raises energy from 50
        // to 85, and the coin labels appear in that order.
        Assert.Equal(675, Game.Run.totalCoins);
        Assert.Equal(85, Game.Run.totalEnergy);
        Assert.Equal(new[] { "25", "50", "100", "500" }, Game.Menu.gameplayCanvas.GetComponentsInChildren<Text>().Where(t => t.name == "Taken Points(Clone)").Select(t => t.text));
        // Taking the 500 coin pickup removes its object from the scene.
        Assert.Null(GameObject.FindGameObjectWithTag("FiveHundredCoins"));
    }

    [Fact]
    public void TheMagicBoxRewardWinsWithoutGameOverCanvasAndTheDeadZoneLoses()
    {
        Game.Load("Arena");
        Game.MoveTo(40);
        // Reaching z 40 in the Arena opens the magic box worth at least 1000 coins, and Box Score
        // shows that same total.
        Assert.True(Game.Run.totalCoins >= 1000);
        Assert.Equal(Game.Run.totalCoins.ToString(), GameObject.Find("Box Score").GetComponent<Text>().text);
        Scenes.Step("wait:4");
        // After 4 seconds the win has saved the run total, while the game over canvas stays
        // hidden, unlike the loss below.
        Assert.Equal(Game.Run.totalCoins, PlayerPrefs.GetInt("PlayerCoins"));
        Assert.False(Game.Menu.gameoverCanvas.activeSelf);

        Game.Load("Town");
        // z 3000 is the dead zone, and the same 4 second wait ends in game over with its canvas
        // shown.
        Game.MoveTo(3000);
        Scenes.Step("wait:4");
        Assert.True(Game.Run.gameover);
        Assert.True(Game.Menu.gameoverCanvas.activeSelf);
    }

    static float Stiffness { get { return Game.Player.GetComponentInChildren<WheelCollider>().sidewaysFriction.stiffness; } }

    [Fact]
    public void OilSpinsTheTruckAndLowersGripForTwoSeconds()
    {
        Game.Load("Arena");
        // The Arena half is the control: an AI car on the Vehicle layer at z 560 leaves the
        // player's spin at zero and grip at 1.
        GameObject ai = Object.FindObjectOfType<SAICSmartAICar>().gameObject;
        ai.layer = LayerMask.NameToLayer("Vehicle");
        ai.transform.position = new Vector3(0, 0, 560);
        Host.Frame();
        Assert.Equal(0, Game.Player.GetComponent<Rigidbody>().angularVelocity.y);
        Assert.Equal(1, Stiffness);

        Game.Load("Town");
        // Entering oil at z 560 sets sideways stiffness to 0.25, spins the body and turns on oil
        // marks; 2 seconds later grip and marks are both restored.
        Game.MoveTo(560);
        Assert.True(Game.Player.GetComponent<Rigidbody>().angularVelocity.y != 0);
        Assert.Equal(0.25f, Stiffness);
        Assert.True(Game.Player.GetComponentInChildren<RCCWheelCollider>().oilMarks);
        Scenes.Step("wait:2");
        Assert.Equal(1, Stiffness);
        Assert.False(Game.Player.GetComponentInChildren<RCCWheelCollider>().oilMarks);
    }

    [Fact]
    public void ASecondOilEntryDuringTheSlideLeavesTheGripToBeRestored()
    {
        Game.Load("Town");
        // Leaving to z 600 and re-entering during the slide must still end with full grip 2
        // seconds later.
        Game.MoveTo(560);
        Game.MoveTo(600);
        Game.MoveTo(560);
        Scenes.Step("wait:2");
        Assert.Equal(1, Stiffness);
    }

    [Fact]
    public void AnAdIsRequestedAtTheStartAndShownAtGameOver()
    {
        // Console output is captured to read the ad handler log, and the finally block always
        // restores it so later tests write to the real console.
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Game.Load("Town");
            // The interstitial is loaded when the scene loads but opened and closed only when the
            // run ends at z 3000.
            Assert.Contains("HandleInterstitialLoaded", log.ToString());
            Assert.DoesNotContain("HandleInterstitialOpened", log.ToString());
            Game.MoveTo(3000);
            Assert.Contains("HandleInterstitialOpened", log.ToString());
            Assert.Contains("HandleInterstitialClosed", log.ToString());
        }
        finally
        {
            Console.SetOut(console);
        }
    }
}
