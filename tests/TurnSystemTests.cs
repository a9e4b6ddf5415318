using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TurnSystemTests {
    [Fact]
    public void TurnClockCountsDownAndTicksInTheLastTenSeconds() {
        Engine.Clear();
        GameObject timer = new GameObject("Timer");
        foreach(string name in new[] { "Time", "Turn", "Status" }) {
            new GameObject(name).AddComponent<GUIText>().transform.parent = timer.transform;
        }
        GameObject manager = new GameObject("GameManager");
        TurnSystem turnSystem = manager.AddComponent<TurnSystem>();
        turnSystem.TurnElementLengths = new[] { 12, 5 };
        turnSystem.clockTick = new AudioClip();

        Engine.Step(0.1f);
        Assert.Equal("Day 1", GameObject.Find("Turn").GetComponent<GUIText>().text);
        Assert.Equal("Meet with Players", GameObject.Find("Status").GetComponent<GUIText>().text);
        AudioSource clock = manager.GetComponent<AudioSource>();
        for(int second = 1; second <= 3; second++) {
            for(int frame = 0; frame < 10; frame++) {
                Engine.Step(0.1f);
            }
            Assert.Equal((12 - second).ToString(), GameObject.Find("Time").GetComponent<GUIText>().text);
            Assert.Equal(second - 1, clock.playedOneShot.Count);
        }
        Assert.All(clock.playedOneShot, clip => Assert.Same(turnSystem.clockTick, clip));
    }
}
