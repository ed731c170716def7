/*
 * Exercises the main menu showroom: browsing trucks with the car index buttons, buying with saved
 * coins, which of the select, price and can't-select panels show, and the flare setting on the
 * showroom camera. Press runs a button step and then one frame, so the UI reflects the press
 * before asserts read it. Tests wait a second after loading before the first press.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShowroomTests
{
    static void Press(string button)
    {
        Scenes.Step(button);
        Host.Frame();
    }

    [Fact]
    public void NextTruckReplacesThePreviewWithItsControllerOff()
    {
        Game.Load("MainMenu");
        Scenes.Step("wait:1");
        Press("Showroom.positiveCarIndex");
        // Exactly one controller exists after the press, so the old preview was replaced, and the
        // new preview can't be driven.
        var previews = Object.FindObjectsOfType<RCCCarControllerV2>();
        Assert.Equal("Truck2(Clone)", Assert.Single(previews).name);
        Assert.False(previews[0].canControl);
    }

    [Fact]
    public void BrowsingWrapsAtBothEndsAndIgnoresPressesWithinHalfASecond()
    {
        Game.Load("MainMenu");
        Scenes.Step("wait:1");
        // Going back from the first truck wraps to the last, Truck10, and the second press comes
        // within half a second, so it is ignored.
        Press("Showroom.negativeCarIndex");
        Assert.Equal("Truck10(Clone)", Game.Player.name);
        Press("Showroom.negativeCarIndex");
        Assert.Equal("Truck10(Clone)", Game.Player.name);
        Scenes.Step("wait:0.5");
        Press("Showroom.positiveCarIndex");
        Assert.Equal("Truck1(Clone)", Game.Player.name);
    }

    [Fact]
    public void BuyingPaysAndOwnsThenOffersSelect()
    {
        Game.Load("MainMenu", "PlayerCoins=1000");
        var handler = ShowroomHandler.Instance;
        // The starting truck is owned, so Select shows, while the next truck costs 500 and hides
        // Select until it is bought.
        Assert.True(handler.selectButton.activeSelf);
        Scenes.Step("wait:1");
        Press("Showroom.positiveCarIndex");
        Assert.False(handler.selectButton.activeSelf);
        Assert.Equal("500", handler.priceLabel.text);
        Press("ShowroomHandler.BuyVehicle");
        // 1000 − 500 leaves 500, and ownership of Truck2 is stored as OwnedCarIndex1.
        Assert.Equal(500, PlayerPrefs.GetInt("PlayerCoins"));
        Assert.True(PlayerPrefs.HasKey("OwnedCarIndex1"));
        Assert.True(handler.selectButton.activeSelf);
    }

    [Fact]
    public void ShortCoinsShowTheShortfallAndBuyNothing()
    {
        Game.Load("MainMenu", "PlayerCoins=320");
        Scenes.Step("wait:1");
        Press("Showroom.positiveCarIndex");
        Press("ShowroomHandler.BuyVehicle");
        // Truck2 costs 500, so 320 coins fall short by 180, and nothing is charged or owned.
        Assert.Equal("You have to earn 180 tokens too!", ShowroomHandler.Instance.notEnoughCoins.GetComponentInChildren<Text>().text);
        Assert.False(PlayerPrefs.HasKey("OwnedCarIndex1"));
        Assert.Equal(320, PlayerPrefs.GetInt("PlayerCoins"));
    }

    [Fact]
    public void AForbiddenTruckCannotBeSelectedForTheHighwayOnly()
    {
        Game.Load("MainMenu", "OwnedCarIndex6=1", "SceneIndex=Town_Highway");
        for (int i = 0; i < 3; i++)
        {
            // Each press waits half a second first, so the browse delay swallows none of them.
            Scenes.Step("wait:0.5");
            Press("Showroom.negativeCarIndex");
        }
        // Truck7 matches OwnedCarIndex6, owned but barred on the highway; switching SceneIndex to
        // Town makes it selectable after a frame.
        Assert.Equal("Truck7(Clone)", Game.Player.name);
        var handler = ShowroomHandler.Instance;
        Assert.True(handler.cantSelectThisVehicle.activeSelf);
        Assert.False(handler.selectButton.activeSelf);
        Scenes.Step("SceneIndex=Town");
        Host.Frame();
        Assert.False(handler.cantSelectThisVehicle.activeSelf);
        Assert.True(handler.selectButton.activeSelf);
    }

    [Fact]
    public void LensFlaresFollowTheSavedSetting()
    {
        Game.Load("MainMenu");
        // The flare layer is off by default and turns on when LensFlares=1 is saved.
        Assert.False(ShowroomHandler.Instance.showroomCamera.GetComponent<FlareLayer>().enabled);
        Game.Load("MainMenu", "LensFlares=1");
        Assert.True(ShowroomHandler.Instance.showroomCamera.GetComponent<FlareLayer>().enabled);
    }
}
