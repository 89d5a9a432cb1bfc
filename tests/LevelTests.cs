/*
 * Drives scenes 1 and 2 with Program.Play scripts and checks what follows for lines, tiles, rings,
 * the exit, the sweeper and the score. Each test loads a scene with GameTest.Load, plays a
 * space-separated script of key names and step counts, then reads objects back with Named, Get and
 * Drawn. Drawn returns only objects named "Line", so scene lines such as "A", "Top" or "First
 * Line" are fetched by name instead.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Scenes 1 and 2, played with the README's keys.</summary>
public class LevelTests : GameTest
{
    /// <summary>
    /// The same route as the tile test, but with DownArrow held 15 steps longer, which is long
    /// enough for the exit's collider and centre colour to turn on.
    /// </summary>
    const string ToTheExit = "30 RightArrow 48 DownArrow 35";

    [Fact]
    public void WokenStartPointSpawnsOneLineInThePressedDirection()
    {
        Load(1);
        // A direction pressed before those 30 steps draws nothing. The two UpArrow presses after
        // them spawn exactly one line.
        Play("RightArrow 30");
        Assert.Empty(Drawn());
        Play("UpArrow 5 UpArrow 5");
        var line = Drawn().Single();
        // Up is 90 degrees about z, and the later tests read 270 as down.
        Assert.Equal(90, line.transform.eulerAngles.z);
        Assert.True(line.alive);
        Assert.True(line.transform.localScale.x > 0);
    }

    [Fact]
    public void SceneLineMarkedFirstWaitsForADirection()
    {
        Load(2);
        // Scene 2 places this line in advance, so its length stays 0 until a direction arrives.
        var line = Get<Line>("First Line");
        Play("30");
        Assert.Equal(0, line.transform.localScale.x);
        Play("DownArrow 5");
        Assert.Equal(270, line.transform.eulerAngles.z);
        Assert.True(line.transform.localScale.x > 0);
    }

    [Fact]
    public void TurnSpawnsALinkedSegmentAtTheTip()
    {
        Load(1);
        Play("30 RightArrow 5 DownArrow 2");
        var lines = Drawn();
        Assert.Equal(2, lines.Length);
        Assert.False(lines[0].alive);
        Assert.True(lines[1].alive);
        Assert.Equal(270, lines[1].transform.eulerAngles.z);
        // The new segment starts at the old one's checker, compared to 3 decimals, and each
        // segment's attached list holds the other.
        Assert.Equal(lines[0].checker.transform.position.x, lines[1].transform.position.x, 3);
        Assert.Contains(lines[1].gameObject, lines[0].attached);
        Assert.Contains(lines[0].gameObject, lines[1].attached);
    }

    [Fact]
    public void TurnKeyAlongTheLineIsIgnored()
    {
        Load(1);
        // LeftArrow reverses a line heading right, and RightArrow repeats its heading. Neither
        // spawns a segment, so the single line keeps growing.
        Play("30 RightArrow 5 LeftArrow 2 RightArrow 2");
        Assert.True(Drawn().Single().alive);
    }

    [Fact]
    public void LineStopsOnALineAndContinuesFromTheLineBeyond()
    {
        Load(1);
        // The line stops on scene line A with its checker at x -6.1, and it and A attach to each
        // other. A second line goes on from x 3.9, already attached to V.
        Play("30 RightArrow 40");
        var lines = Drawn();
        Assert.Equal(2, lines.Length);
        Assert.False(lines[0].alive);
        Assert.Equal(-6.1f, lines[0].checker.transform.position.x, 2);
        Assert.Contains(Named("A"), lines[0].attached);
        Assert.Contains(lines[0].gameObject, Get<Line>("A").attached);
        Assert.True(lines[1].alive);
        Assert.Equal(3.9f, lines[1].transform.position.x, 2);
        Assert.Contains(Named("V"), lines[1].attached);
    }

    [Fact]
    public void ClosedTileIsCapturedAndFills()
    {
        Load(1);
        var tile = Get<Surround>("Tile");
        // Closing the tile clears its alive flag and takes amountLeft to 0. Fillers scale in units
        // of 0.051996, so a 3-unit span gives about 57.7, compared to whole numbers.
        Play("30 RightArrow 48 DownArrow 20");
        Assert.False(tile.alive);
        Assert.Equal(0, Get<WURMHOLE>("Exit").amountLeft);
        Play("30");
        Assert.Equal(3 / 0.051996f, Named("Filler 0").transform.localScale.x, 0);
        Assert.Equal(2.9f / 0.051996f, Named("Filler 1").transform.localScale.x, 0);
        Assert.Equal(2 / 0.051996f, Named("Filler 2").transform.localScale.y, 0);
        Assert.True(tile.GetComponent<SpriteRenderer>().color.b > 0.5f);
    }

    [Fact]
    public void RingIsCollectedWithoutStoppingTheLine()
    {
        Load(1);
        var ring = Named("Ring");
        // The ring is taken on the way: its collider and Ring Dot go, and pickupLeft reaches 0.
        // Sixty steps later both rings have stopped turning, and the pair shows the ring's
        // stopColor.
        Play("30 RightArrow 15");
        Assert.Equal(0, Get<WURMHOLE>("Exit").pickupLeft);
        Assert.False(ring.GetComponent<Collider>().enabled);
        Assert.Null(Named("Ring Dot"));
        Assert.True(Drawn().Single().alive);
        Play("60");
        Assert.Equal(0, ring.GetComponent<StartingRotation>().realSpeed);
        Assert.Equal(0, Get<StartingRotation>("Ring Pair").realSpeed);
        Assert.Equal(ring.GetComponent<pickup>().stopColor, Get<SpriteRenderer>("Ring Pair").color);
    }

    [Fact]
    public void ExitOpensWhenAllIsDoneAndFiresItsActivatorsOnce()
    {
        Load(1);
        var exit = Get<WURMHOLE>("Exit");
        int fired = 0;
        Get<Delegator>("Exit Wipe").actions += () => fired++;
        Play(ToTheExit);
        Assert.True(exit.GetComponent<Collider>().enabled);
        Assert.NotEqual(Color.clear, Get<SpriteRenderer>("Exit Centre").color);
        // Entering the open exit fires the wipe once and shows CLEAR. Calling Activate again
        // directly must not fire it a second time.
        Play("RightArrow 50");
        Assert.Equal(1, fired);
        Assert.Equal("CLEAR", Get<Text>("Message").text);
        exit.Activate();
        Assert.Equal(1, fired);
    }

    [Fact]
    public void AltExitNeedsASecondHitAfterTheDelay()
    {
        Load(2);
        var exit = Get<WURMHOLE>("Exit");
        int fired = 0;
        Get<Delegator>("Message").actions += () => fired++;
        // In scene 2 the first hit only sets hitBy to 1. Nothing fires yet, the background colours
        // change, and Alt Ring's collider turns on.
        Play("30 RightArrow 70");
        Assert.Equal(1, exit.hitBy);
        Assert.Equal(0, fired);
        Assert.NotEqual(Color.white, Camera.main.backgroundColor);
        Assert.NotEqual(Color.white, Get<SpriteRenderer>("Background").color);
        Assert.True(Get<Collider>("Alt Ring").enabled);
        // No line spawns right after the hit. After 50 more steps UpArrow starts one, and the
        // second hit fires Message once.
        Play("UpArrow 2");
        Assert.Empty(Drawn());
        Play("50 UpArrow 40");
        Assert.Single(Drawn());
        Assert.Equal(1, fired);
    }

    [Fact]
    public void WallFreezesTheLevelAndLoadsItAgain()
    {
        Load(1);
        var start = Get<StartPoint>("Start");
        // Down runs into a wall: the line dies and the Finish wipe starts. Thirty steps later the
        // scene is loaded again. Unity's == reports the destroyed start as null, and the new Start
        // has not spawned.
        Play("30 DownArrow 25");
        Assert.False(Drawn().Single().alive);
        Assert.True(start.spawned);
        Assert.True(Get<RectangleMovement>("Finish").alive);
        Play("30");
        Assert.True(start == null);
        Assert.False(Get<StartPoint>("Start").spawned);
        Assert.Empty(Drawn());
    }

    [Fact]
    public void SweeperDeletesAFinishedLineAndTurns()
    {
        Load(1);
        var sweeper = Get<Deletor>("Deletor");
        // After 310 steps the sweeper has deleted the line, emptied Top's attached list, set dir
        // and moved back past x -13.5.
        Play("30 UpArrow 30");
        var line = Drawn().Single();
        Assert.Contains(line.gameObject, Get<Line>("Top").attached);
        Play("310");
        Assert.True(line == null);
        Assert.Empty(Get<Line>("Top").attached);
        Assert.True(sweeper.dir);
        Assert.True(sweeper.transform.position.x > -13.5f);
    }

    [Fact]
    public void LineAimingAtASweptLineGoesOnToTheNextOne()
    {
        Load(1);
        // The fourth segment aims at the first one, which the sweeper removes. The fourth
        // therefore stops at about x -15.9 on Left.
        Play("157 UpArrow 18 RightArrow 80 DownArrow 1 LeftArrow 1");
        var swept = Drawn()[0];
        var aiming = Drawn()[3];
        Play("90");
        Assert.True(swept == null);
        Assert.False(aiming.alive);
        Assert.Equal(-15.9f, aiming.checker.transform.position.x, 1);
        Assert.Contains(Named("Left"), aiming.attached);
    }

    [Fact]
    public void PelletRaisesTheScoreAndTheStoredBest()
    {
        Load(1);
        var pellet = Named("Pellet").transform;
        Play("30 DownArrow 12");
        Assert.Equal("Score 1", Get<Text>("Score").text);
        Assert.Equal(1, PlayerPrefs.GetInt("Score"));
        Assert.InRange(pellet.position.x, -3, 3);
        Assert.InRange(pellet.position.y, -3, 3);
        Assert.True(Drawn().Single().alive);
    }
}
