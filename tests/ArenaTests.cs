using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ArenaTests
{
    /// <summary>
    /// FindObjectsOfType skips inactive objects, so each read returns only the AI cars still in
    /// play.
    /// </summary>
    static SAICSmartAICar[] AI { get { return Object.FindObjectsOfType<SAICSmartAICar>(); } }

    [Fact]
    public void TheIntroNamesTheAICarsThenHandsOverControl()
    {
        // Twenty loads check the rule on many starts, not one: no car may take its own transform
        // as its waypoint.
        for (int i = 0; i < 20; i++)
        {
            Game.Load("Arena");
            Assert.All(AI, ai => Assert.NotEqual(ai.transform, ai.waypoint));
        }
        var arena = Object.FindObjectOfType<ArenaHandler>();
        Assert.Equal(new[] { "Rex", "Vera", "Bolt" }, arena.AIBoardLabels.Select(l => l.text));
        Assert.All(AI, ai => Assert.False(ai.canControl));
        Assert.False(Game.Player.GetComponent<RCCCarControllerV2>().canControl);
        Assert.All(Object.FindObjectsOfType<AINameTag>(), t => Assert.Equal(arena.introCamera.transform, t.cam));

        Scenes.Step("wait:5");
        Assert.All(AI, ai => Assert.True(ai.canControl));
        Assert.True(Game.Player.GetComponent<RCCCarControllerV2>().canControl);
        Assert.True(arena.controllerHUD.activeSelf);
        Assert.False(arena.introCamera.gameObject.activeSelf);
        Assert.All(Object.FindObjectsOfType<AINameTag>(), t => Assert.Equal(arena.gameplayCamera.transform, t.cam));
    }

    [Fact]
    public void SkipIntroHandsOverAtOnce()
    {
        Game.Load("Arena");
        Scenes.Step("ArenaHandler.SkipIntro");
        Assert.All(AI, ai => Assert.True(ai.canControl));
        Assert.True(Object.FindObjectOfType<VehicleCamera>().enabled);
        Assert.True(Object.FindObjectOfType<ArenaHandler>().gameplayCamera.gameObject.activeSelf);
    }

    [Fact]
    public void TheArenaIsWonOnlyWhenTheLastAICarIsOut()
    {
        Game.Load("Arena");
        Scenes.Step("wait:5");
        var box = Object.FindObjectOfType<MagicBox>().GetComponent<Animator>();
        // AI is read once here, so the loop still visits every car as each one is switched off.
        foreach (SAICSmartAICar ai in AI)
        {
            Assert.False(box.bools.ContainsKey("Open"));
            // One frame at z -80 is enough to knock a car out; the box must stay shut until the
            // last one.
            ai.transform.position = new Vector3(0, 0, -80);
            Host.Frame();
            Assert.False(ai.gameObject.activeSelf);
        }
        Assert.True(box.bools["Open"]);
        Assert.Equal("Anim_Camera_Arena_Win", GameObject.Find("Intro Camera").GetComponent<Animator>().state);
        Scenes.Step("wait:3");
        // A destroyed or inactive object is not found, and Unity's null check makes it false.
        Assert.False(GameObject.Find("Intro Camera"));
        Assert.True(Game.Player.activeSelf);
        Game.Run.totalEnergy = 50;
        Scenes.Step("wait:0.5");
        // The bar shows energy over 100: 50 gives 0.5.
        Assert.Equal(0.5f, Game.Menu.totalEnergyBar.value, 2);
    }
}
