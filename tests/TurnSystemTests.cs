/*
 * Checks TurnSystem's clock and its day-night cycle in the scene from Scene.Build. Run turns
 * seconds into 0.1 s Engine steps, and Text reads a named GUIText. The tests run one at a time
 * because Engine's scene and time are static and shared.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TurnSystemTests {
    public static void Run(double seconds) {
        // Rounds to whole frames: Run(5.1) steps 51 times and Run(0.1) once.
        for(int frame = 0; frame < (int)System.Math.Round(seconds * 10); frame++) {
            Engine.Step(0.1f);
        }
    }

    public static string Text(string name) {
        return GameObject.Find(name).GetComponent<GUIText>().text;
    }

    [Fact]
    public void ClockCountsDownTicksTheLastTenSecondsAndChimesAtZero() {
        Scene.Build();
        TurnSystem turnSystem = GameObject.Find("GameManager(Clone)").GetComponent<TurnSystem>();
        // Set before the first frame, so the opening day counts down from 12 seconds.
        turnSystem.TurnElementLengths[0] = 12;
        Run(0.1);
        AudioSource clock = turnSystem.GetComponent<AudioSource>();
        // After second s the clock reads 12 - s and s - 1 sounds have played: a tick at each
        // reading from 10 down to 1, and the chime at 0 as the eleventh sound.
        for(int second = 1; second <= 12; second++) {
            Run(1);
            Assert.Equal((12 - second).ToString(), Text("Time"));
            Assert.Equal(second - 1, clock.playedOneShot.Count);
        }
        Assert.Equal(Enumerable.Repeat(turnSystem.clockTick, 10).Append(turnSystem.clockChime), clock.playedOneShot);
    }

    [Theory]
    [InlineData(Player.PlayerType.Innocent, "Search for Clues")]
    [InlineData(Player.PlayerType.Betrayer, "Set Traps")]
    public void TurnsCycleFromDayToNightToTheNextDay(Player.PlayerType playerType, string nightStatus) {
        Player player = Scene.Build();
        player.playerType = playerType;
        TurnSystem turnSystem = GameObject.Find("GameManager(Clone)").GetComponent<TurnSystem>();
        string[] turns = { "Day 1", "Night 1", "Day 2" };
        string[] statuses = { "Meet with Players", nightStatus, "Meet with Players" };
        Run(0.1);
        for(int phase = 0; phase < 3; phase++) {
            Assert.Equal(turns[phase], Text("Turn"));
            Assert.Equal(statuses[phase], Text("Status"));
            // phase / 2 gives turn numbers 0, 0, 1, so a day and the night after it share one
            // number.
            Assert.Equal(phase / 2, turnSystem.turnNumber);
            Assert.Equal((Player.TurnElements)(phase % 2), player.turnTime);
            Run(5);
        }
    }
}
