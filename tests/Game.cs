using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the example's scenes afresh, as the start does.</summary>
static class Game
{
    public static void Load(string scene, params string[] savedValues)
    {
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        AudioListener.volume = 1;
        foreach (string step in savedValues)
            Scenes.Step(step);
        Scenes.Load(scene);
        Host.Frame();
    }

    public static GameObject Player { get { return GameObject.FindGameObjectWithTag("Player"); } }
    public static PlayerHandler Run { get { return Player.GetComponent<PlayerHandler>(); } }
    public static MenuHandlerGameplay Menu { get { return MenuHandlerGameplay.Instance; } }

    /// <summary>Puts the player's truck at that point of the road for one frame.</summary>
    public static void MoveTo(float z, float x = 0)
    {
        Player.transform.position = new Vector3(x, 0, z);
        Host.Frame();
    }
}
