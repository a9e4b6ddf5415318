/*
 * Checks Player in the scene that Scene.Build sets up, driving game time in 0.1 s frames through
 * TurnSystemTests.Run. Each test rebuilds the scene first because Engine keeps its state in static
 * fields. With five-second phases, Run(5.1) lands just inside night 1 and Run(10.1) inside day 2.
 * AssertPhase checks in one place everything a phase must leave behind, reading the private audio
 * sources by field name through reflection.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class PlayerTests {
    static void Run(double seconds) {
        TurnSystemTests.Run(seconds);
    }

    static T Find<T>(string name) {
        return GameObject.Find(name).GetComponent<T>();
    }

    static AudioSource Source(Player player, string name) {
        // GetField returns null when Player has no private instance field of that name, so a
        // renamed field shows up here as a NullReferenceException.
        return (AudioSource)typeof(Player).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(player);
    }

    static void AssertPhase(Player player, bool night, Color background, float sun, int turnNumber) {
        foreach(string tile in new[] { "Tile1", "Tile2", "Tile3" }) {
            // By night, Tile1 and Tile2 (within moveRange) carry the in-range material; Tile3
            // never does, and by day all three keep the normal one.
            Assert.Same(night && tile != "Tile3" ? Find<TileClass>(tile).inRangeTexture : Find<TileClass>(tile).normalTexture, Find<MeshRenderer>(tile).material);
        }
        Assert.Equal(background, player.transform.Find("Camera").GetComponent<Camera>().backgroundColor);
        Assert.Equal(sun, Find<Light>("Sun").intensity);
        GameObject announcement = night ? player.nightAnnouncement : player.dayAnnouncement;
        // The shown clone must display turnTextures[turnNumber]: index 0 in turn 0, index 1 in
        // turn 1.
        Assert.Same(announcement.GetComponent<Announcements>().turnTextures[turnNumber], Find<GUITexture>(announcement.name + "(Clone)").texture);
        Assert.Null(GameObject.Find((night ? player.dayAnnouncement : player.nightAnnouncement).name + "(Clone)"));
        Assert.Equal(night, GameObject.Find("NightChat") != null);
        Assert.Equal(!night, GameObject.Find("DayChat") != null);
        // The volumes are checked only after two more seconds, to three decimals; this also moves
        // game time on for the caller.
        Run(2);
        Assert.Equal(player.audioVolume, Source(player, night ? "nightSource" : "daySource").volume, 3);
        Assert.Equal(0, Source(player, night ? "daySource" : "nightSource").volume, 3);
    }

    [Fact]
    public void NightBringsThePlayerBackAndShowsTheTilesInRange() {
        Player player = Scene.Build();
        Run(5.1);
        Assert.Equal(new Vector3(0, 1, 0), player.transform.position);
        // From (0, 1, 0), Tile2 lies two units off and Tile3 five, so only the first two are in
        // range.
        Assert.Equal(new[] { GameObject.Find("Tile1"), GameObject.Find("Tile2") }, player.inRangeTiles);
        AssertPhase(player, true, player.nightColor, player.nightIntensity, 0);
    }

    [Fact]
    public void DayKeepsTheNightPositionAndMeetsAtTheSpawnPosition() {
        Player player = Scene.Build();
        Run(5.1);
        Program.Click("Tile2");
        // The click at 5.1 s moves the player by night. Five seconds later, at 10.1 s in day 2,
        // lastPos keeps the night tile and the player stands over Spawn2.
        Run(5);
        Assert.Equal(new Vector3(2, 1, 0), player.lastPos);
        Assert.Equal(new Vector3(12, 1, 10), player.transform.position);
        AssertPhase(player, false, player.dayColor, player.dayIntensity, 1);
    }

    [Fact]
    public void ByNightAClickMovesThePlayerToATileInRangeOnly() {
        Player player = Scene.Build();
        Run(5.1);
        Program.Click("Tile3");
        Run(1);
        // Tile3 is out of range, so a second later the player has not moved.
        Assert.Equal(new Vector3(0, 1, 0), player.transform.position);
        Program.Click("Tile2");
        Run(1);
        // After 1 s of travel, x equals smoothingSpeed (1), and Tile2 at x 2 is reached within the
        // next 1.5 s.
        Assert.Equal(player.smoothingSpeed, player.transform.position.x, 3);
        Run(1.5);
        Assert.Equal(new Vector3(2, 1, 0), player.transform.position);
        Run(2.5);
        // Game time is now 11.1 s, in day 2, so this click leaves the player at the meeting spot.
        Program.Click("Tile1");
        Run(1);
        Assert.Equal(new Vector3(12, 1, 10), player.transform.position);
    }

    [Fact]
    public void PointingAtASearchableObjectLightsIt() {
        Scene.Build();
        // Screen point (0, 3) becomes a downward ray at world x 0, z 3, which hits the chest at
        // (0, 0, 3).
        Input.mousePosition = new Vector3(0, 3, 0);
        Run(0.1);
        Assert.Equal(Find<CSHighlighterController>("Chest").color, Find<HighlightingSystem.Highlighter>("Chest").color);
    }

    [Fact]
    public void TrapsAreSetOncePerNightAndNeverByDay() {
        Player player = Scene.Build();
        GameObject chest = GameObject.Find("Chest");
        Interactable interactable = chest.GetComponent<Interactable>();
        HighlightingSystem.Highlighter highlighter = chest.GetComponent<HighlightingSystem.Highlighter>();
        // 10.1 s is day 2, so neither setting nor removing a trap changes anything.
        Run(10.1);
        player.SetTrapObject(chest);
        Assert.False(interactable.isTrap || highlighter.constant);
        interactable.isTrap = highlighter.constant = true;
        player.RemoveTrapObject(chest);
        Assert.True(interactable.isTrap && highlighter.constant);
        interactable.isTrap = highlighter.constant = false;
        // 15.1 s is night 2, turn number 1, so the trap is set and records that turn; setting it
        // again in the same night after a removal does nothing.
        Run(5);
        player.SetTrapObject(chest);
        Assert.True(interactable.isTrap && highlighter.constant);
        Assert.Equal(chest.GetComponent<CSHighlighterController>().trapColor, highlighter.color);
        Assert.Equal(1, interactable.trappedTurn);
        player.RemoveTrapObject(chest);
        Assert.False(interactable.isTrap || highlighter.constant);
        player.SetTrapObject(chest);
        Assert.False(interactable.isTrap || highlighter.constant);
    }

    [Fact]
    public void ANoteIsRemovedFromTheObjectThatHoldsOne() {
        Player player = Scene.Build();
        player.RemoveNoteFromObjects("Chest");
        Assert.Null(GameObject.Find("Chest").transform.Find("Note"));
        Assert.Null(GameObject.Find("Note"));
        // Removing again when no note is left leaves the chest in the scene.
        player.RemoveNoteFromObjects("Chest");
        Assert.NotNull(GameObject.Find("Chest"));
    }

    [Fact]
    public void APlayerIsAddedToThePlayerList() {
        Player player = Scene.Build();
        player.UpdatePlayerList(player.gameObject);
        Assert.Equal(new[] { player.gameObject }, player.listOfPlayers);
    }

    [Fact]
    public void ThePlayerSpawnsOnTheFirstSpawnPositionLeft() {
        Player player = Scene.Build();
        // Scene.Build already ran the RemoveLowestSpawnPosition RPC, so Spawn1 is gone before any
        // frame runs.
        Assert.Equal(new[] { "Spawn2", "Spawn3" }, player.playerSpawnPositions);
        Run(0.1);
        Assert.Equal(GameObject.Find("Spawn2").transform.position, player.transform.position);
        Assert.False(player.GetComponent<NetworkCharacter>().setPosition);
    }

    [Fact]
    public void OnlyTheLocalPlayersCameraAndMusicAreOn() {
        Player player = Scene.Build();
        // The original is deactivated and marked remote before copying, so the clone starts
        // inactive with isMine false and wakes only at SetActive(true). The original keeps the
        // camera and music it got as the local player.
        player.gameObject.SetActive(false);
        player.photonView.isMine = false;
        GameObject other = (GameObject)Object.Instantiate(player.gameObject, new Vector3(), Quaternion.identity);
        other.SetActive(true);
        Assert.True(player.transform.Find("Camera").GetComponent<Camera>().enabled);
        Assert.False(other.transform.Find("Camera").GetComponent<Camera>().enabled);
        Assert.True(Source(player, "daySource").isPlaying && Source(player, "nightSource").isPlaying);
        Assert.False(Source(other.GetComponent<Player>(), "daySource").isPlaying || Source(other.GetComponent<Player>(), "nightSource").isPlaying);
    }
}
