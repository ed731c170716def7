using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void OptionsPauseAndResumeWhileRestartAndMainMenuLoadScenes()
    {
        Game.Load("Town");
        // Taking the pickup at 60 first gives the pause an effect source to switch off.
        Game.MoveTo(60);
        var effect = GameObject.Find("Coins SFX").GetComponent<AudioSource>();
        Scenes.Step("MenuHandlerGameplay.OptionsMenu");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Game.Menu.optionsMenu.activeSelf);
        Assert.False(effect.enabled);
        Assert.True(GameObject.Find("Music").GetComponent<AudioSource>().enabled);
        Scenes.Step("MenuHandlerGameplay.OptionsMenu");
        // Resuming restores the game's 1.2 time scale, not 1.
        Assert.Equal(1.2f, Time.timeScale);
        Assert.False(Game.Menu.optionsMenu.activeSelf);
        Assert.True(effect.enabled);

        Scenes.Step("MenuHandlerGameplay.RestartScene");
        Assert.Equal(1, Application.loadedLevel);
        // The first load counted one free-roam play, and the restart adds the second.
        Assert.Equal(2, PlayerPrefs.GetInt("FreeRoamPlays"));
        // Main menu is pressed from the open options menu, while the game is paused.
        Scenes.Step("MenuHandlerGameplay.OptionsMenu");
        Scenes.Step("MenuHandlerGameplay.MainMenu");
        Assert.Equal(0, Application.loadedLevel);
        Assert.NotNull(ShowroomHandler.Instance);
        // Showroom presses within half a second are ignored, so the wait lets the next one count.
        Scenes.Step("wait:1");
        Scenes.Step("Showroom.positiveCarIndex");
        Host.Frame();
        Assert.Equal("Truck2(Clone)", Game.Player.name);
    }

    [Fact]
    public void SoundTogglesFromAMissingKeyAndTheSavedSettingHoldsAtStart()
    {
        Game.Load("Town");
        // A missing key counts as sound on, so the first toggle turns it off and saves 0.
        Scenes.Step("MenuHandlerGameplay.EnableSound");
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerVolume"));
        Assert.Equal(0, AudioListener.volume);
        Assert.Same(Game.Menu.soundsOFFSprite, Game.Menu.soundSprite.sprite);
        // The saved 0 must survive the restart.
        Scenes.Step("MenuHandlerGameplay.RestartScene");
        Assert.False(Game.Menu.soundsOn);
        Scenes.Step("MenuHandlerGameplay.EnableSound");
        Assert.Equal(1, AudioListener.volume);
        Assert.True(Game.Menu.soundsOn);
    }

    [Fact]
    public void ResetCarAndTheCockpitCameraToggle()
    {
        Game.Load("Town");
        Scenes.Step("drive:20");
        Scenes.Step("wait:1");
        Scenes.Step("MenuHandlerGameplay.ResetCar");
        Assert.Equal(0, Game.Player.transform.position.z);

        GameObject rig = GameObject.FindGameObjectWithTag("MainCamera");
        Scenes.Step("MenuHandlerGameplay.ChangeCamera");
        Assert.Equal(Game.Player.GetComponentInChildren<RCCCockpitCamera>().transform, rig.transform.parent);
        Assert.False(rig.GetComponent<VehicleCamera>().enabled);
        Scenes.Step("MenuHandlerGameplay.ChangeCamera");
        Assert.Null(rig.transform.parent);
        Assert.True(rig.GetComponent<VehicleCamera>().enabled);
        // Back in the chase view, the camera sits 3 units behind the rig.
        Assert.Equal(-3, rig.GetComponentInChildren<Camera>().transform.localPosition.z);
    }
}
