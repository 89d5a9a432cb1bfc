/*
 * Checks single rules, either in scene 1 or 2 or in small scenes built inline with Load(Action),
 * by adding components by hand. Fields and links are changed between Play calls so that the next
 * steps act on them. The rules covered are tile capture, restarts, setting in stone, score
 * keeping, the exit collider, typing, wipes and the filler.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules the jobs rest on.</summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// Sides are Left, Bottom, Right and Top, and the first `immovable` of them stay fixed. Link i
    /// joins side i to the next one, with Top wrapping to Left. With one side fixed, three links
    /// fail and four are needed. With two sides fixed, three links capture the tile and two do not.
    /// </summary>
    [Theory]
    [InlineData(0, 4, true)]
    [InlineData(1, 3, false)]
    [InlineData(2, 3, true)]
    [InlineData(2, 2, false)]
    public void TileNeedsTwoLinkEndsFewerForEachImmovableSideBeyondOne(int immovable, int links, bool captured)
    {
        Line[] sides = null;
        Surround tile = null;
        Load(() =>
        {
            // An exit tagged End is placed far from the square, with one thing left to do.
            var end = new GameObject("Exit") { tag = "End" };
            end.transform.position = new Vector3(50, 50, 0);
            end.AddComponent<BoxCollider>();
            end.AddComponent<WURMHOLE>().amountLeft = 1;
            sides = new[]
            {
                Scenes.FixedLine("Left", "Player", -2, -2, 90, 4), Scenes.FixedLine("Bottom", "Player", -2, -2, 0, 4),
                Scenes.FixedLine("Right", "Player", 2, -2, 90, 4), Scenes.FixedLine("Top", "Player", -2, 2, 0, 4),
            }.Select(go => go.GetComponent<Line>()).ToArray();
            tile = Scenes.Tile(0, 0, null);
        });
        // One step runs before the flags and links change. Two more steps let the tile judge the
        // result.
        Play("1");
        for (int i = immovable; i < 4; i++)
            sides[i].movable = true;
        for (int i = 0; i < links; i++)
        {
            Line a = sides[i], b = sides[(i + 1) % 4];
            a.attached.Add(b.gameObject);
            b.attached.Add(a.gameObject);
        }
        Play("2");
        Assert.Equal(!captured, tile.alive);
    }

    [Fact]
    public void LineThatHitsALineWithAWallBeyondRestarts()
    {
        Load(1);
        var start = Named("Start");
        // This line meets a line that has a wall beyond it, so the level restarts just as it does
        // after hitting a wall.
        Play("30 LeftArrow 20");
        Assert.False(Drawn().Single().alive);
        Assert.True(Get<RectangleMovement>("Finish").alive);
        Play("30");
        Assert.True(start == null);
    }

    [Fact]
    public void SetInStoneStopsGrowingLinesAndStartPoints()
    {
        Load(2);
        Play("30 RightArrow 5");
        var line = Get<Line>("First Line");
        // After five steps of growth the line stops at its current length, and Alt Start counts as
        // spawned.
        Get<RestartLevel>("Respawn").SetInStone();
        float length = line.transform.localScale.x;
        Play("5");
        Assert.False(line.alive);
        Assert.Equal(length, line.transform.localScale.x);
        Assert.True(Get<StartPoint>("Alt Start").spawned);
    }

    [Fact]
    public void SweeperTouchingAGrowingLineRestarts()
    {
        Load(1);
        Play("30 UpArrow 12 RightArrow 40");
        // The second segment meets the sweeper while still growing. It turns clear, and the Finish
        // wipe starts.
        var growing = Drawn()[1];
        Assert.False(growing.alive);
        Assert.Equal(Color.clear, growing.GetComponent<SpriteRenderer>().color);
        Assert.True(Get<RectangleMovement>("Finish").alive);
    }

    [Fact]
    public void ScoreKeepsAHigherStoredBest()
    {
        // A stored best of 5 is kept after a score of 1.
        PlayerPrefs.SetInt("Score", 5);
        Load(1);
        Play("30 DownArrow 12");
        Assert.Equal("Score 1", Get<Text>("Score").text);
        Assert.Equal(5, PlayerPrefs.GetInt("Score"));
    }

    [Fact]
    public void ExitColliderIsOnOnlyWhenNothingIsLeft()
    {
        Load(1);
        var exit = Get<WURMHOLE>("Exit");
        var box = exit.GetComponent<Collider>();
        Play("1");
        Assert.False(box.enabled);
        // The collider needs both amountLeft and pickupLeft at 0. Either one alone leaves it off.
        exit.amountLeft = 0;
        Play("1");
        Assert.False(box.enabled);
        exit.pickupLeft = 0;
        Play("1");
        Assert.True(box.enabled);
    }

    [Fact]
    public void TypingAddsTheSpacesAfterALetterInOneStepAndSpaceSpeedsItUp()
    {
        Typing typing = null;
        int woken = 0;
        Load(() =>
        {
            var next = new GameObject("Next");
            next.AddComponent<Delegator>().actions += () => woken++;
            var words = new GameObject("Words");
            words.AddComponent<Text>();
            words.AddComponent<Delegator>();
            typing = words.AddComponent<Typing>();
            typing.words = "A  B";
            typing.alive = true;
            typing.sound = new GameObject("Click");
            typing.sound.AddComponent<AudioSource>();
            typing.next.Add(next);
        });
        // After 51 steps the letter A has arrived together with both spaces after it. Thirteen
        // Space presses bring the B and wake Next once.
        Play("51");
        Assert.Equal("A  ", typing.GetComponent<Text>().text);
        Play(string.Join(" ", Enumerable.Repeat("Space", 13)));
        Assert.Equal("A  B", typing.GetComponent<Text>().text);
        Assert.Equal(1, woken);
    }

    [Fact]
    public void WipesPassOnAtTheirPointOrNever()
    {
        // The array is indexed by form, so slot 0 stays 0. Form 2 passes on by step 11 and form 1
        // by step 18. Form 3 never passes on, though all three move toward x 10.
        var fired = new int[4];
        Load(() =>
        {
            for (int form = 1; form <= 3; form++)
            {
                int f = form;
                var next = new GameObject("Next " + f);
                next.AddComponent<Delegator>().actions += () => fired[f]++;
                var wipe = new GameObject("Wipe " + f);
                wipe.AddComponent<Delegator>();
                var move = wipe.AddComponent<RectangleMovement>();
                move.form = f;
                move.alive = true;
                move.target = new Vector3(10, 1, 1);
                move.next.Add(next);
            }
        });
        Play("11");
        Assert.Equal(new[] { 0, 0, 1, 0 }, fired);
        Play("7");
        Assert.Equal(new[] { 0, 1, 1, 0 }, fired);
        Play("40");
        Assert.Equal(new[] { 0, 1, 1, 0 }, fired);
    }

    [Fact]
    public void FillerRestartsOnlyOnANewTarget()
    {
        Filler filler = null;
        GameObject a = null, b = null;
        Load(() =>
        {
            filler = new GameObject("Filler").AddComponent<Filler>();
            filler.moveSpeed = 10;
            a = new GameObject("A");
            a.transform.position = new Vector3(5.1996f, 0, 0);
            b = new GameObject("B");
            b.transform.position = new Vector3(2.5998f, 0, 0);
        });
        // Targets are multiples of 0.051996: 5.1996 gives scale 100 and 2.5998 gives 50. Moving A
        // to 10.3992 and calling Hori with A again leaves the scale at 100. Only B, a new target,
        // restarts the fill.
        filler.Hori(a);
        Play("60");
        Assert.Equal(100, filler.transform.localScale.x, 1);
        a.transform.position = new Vector3(10.3992f, 0, 0);
        filler.Hori(a);
        Play("60");
        Assert.Equal(100, filler.transform.localScale.x, 1);
        filler.Hori(b);
        Play("60");
        Assert.Equal(50, filler.transform.localScale.x, 1);
    }
}
