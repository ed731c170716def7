using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class HighwayTests
{
    static Transform[] Traffic { get { return Object.FindObjectOfType<TrafficPooling>().trafficCars; } }

    [Fact]
    public void PassingTrafficFastScoresNearMissesWhileRoadTrafficAndCoinsComeAround()
    {
        Game.Load("Town_Highway");
        Scenes.Step("drive:25");
        Scenes.Step("wait:10");
        float z = Game.Player.transform.position.z;
        Assert.InRange(Game.Run.nearMisses, 2, 3);
        // Each near miss pays 100, and four 25-coin pickups are also passed: two misses need at
        // least 300.
        Assert.True(Game.Run.totalCoins >= 100 * Game.Run.nearMisses + 25 * 4);
        // Recycling keeps road pieces within 120 behind the player, traffic within 20 and coins
        // within 10.
        Assert.All(RoadPooling.Instance.road, r => Assert.True(r.position.z > z - 120));
        Assert.All(Traffic, t => Assert.True(t.position.z > z - 20));
        Assert.All(CoinsPooling.Instance.coins, c => Assert.True(c.transform.position.z > z - 10));
    }

    [Fact]
    public void PassingTrafficAtFiftyOrBelowScoresNothing()
    {
        Game.Load("Town_Highway");
        // With traffic stopped, every car is passed at the player's own speed.
        foreach (Transform car in Traffic)
            car.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Scenes.Step("drive:13");
        Scenes.Step("wait:12");
        // Past the pool's first two cars, one in each lane, at 80 and 160.
        Assert.True(Game.Player.transform.position.z > 170);
        Assert.Equal(0, Game.Run.nearMisses);
    }

    [Fact]
    public void OnlyACrashIntoTrafficAtFiveOrMoreEndsTheRun()
    {
        Game.Load("Town_Highway");
        // A stopped car 8 ahead is hit at low speed, and the run must go on.
        Traffic[0].GetComponent<Rigidbody>().velocity = Vector3.zero;
        Traffic[0].position = new Vector3(0, 0, 8);
        Scenes.Step("drive:3");
        Scenes.Step("wait:1");
        Assert.False(Game.Run.gameover);

        // The reload brings back moving traffic, and the faster hit must end the run.
        Game.Load("Town_Highway");
        Traffic[0].position = new Vector3(0, 0, 8);
        Scenes.Step("drive:25");
        Scenes.Step("wait:1");
        Assert.True(Game.Run.gameover);
        Assert.False(Game.Player.GetComponent<RCCCarControllerV2>().canControl);
    }
}
