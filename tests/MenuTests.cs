/*
 * Plays menu scene 0 and checks the selector, Continue, the high-score text, the typed title, the
 * intro wipe and the music fades. Each test advances the scene with Play and inspects objects
 * found by name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Scene 0: menu, Continue, high score, typed title, wipe, music, one-shot sounds.</summary>
public class MenuTests : GameTest
{
    [Fact]
    public void MenuMovesWrapsAndContinueLoadsLevelOne()
    {
        Load(0);
        var selector = Named("Selector").transform;
        // S moves the selector to y -2, and a second S wraps it back to 0. A move spawns a Blip,
        // which survives the load of level 1 and is gone 20 steps later.
        Play("60 S");
        Assert.Equal(-2, selector.position.y);
        Assert.NotNull(Named("Blip"));
        Play("S");
        Assert.Equal(0, selector.position.y);
        Play("W 100");
        Assert.Equal(-2, selector.position.y);
        Assert.Equal(4, selector.localScale.x, 3);
        Play("W Return");
        Assert.Equal(1, Application.loadedLevel);
        Assert.NotNull(Named("Start"));
        Assert.NotNull(Named("Blip"));
        Play("20");
        Assert.Null(Named("Blip"));
    }

    [Fact]
    public void ContinueLoadsTheSavedLevel()
    {
        // This is stored before loading, so Continue reads 2 instead of starting at level 1.
        PlayerPrefs.SetInt("Saved", 2);
        Load(0);
        Play("60 Return");
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void HighScoreShowsTheStoredBestOrZero()
    {
        Load(0);
        Play("1");
        Assert.Equal("HighScore 0", Get<Text>("HighScore").text);
        // Showing the high score writes a 0 when no best is stored.
        Assert.True(PlayerPrefs.HasKey("Score"));
        PlayerPrefs.SetInt("Score", 7);
        Play("1");
        Assert.Equal("HighScore 7", Get<Text>("HighScore").text);
    }

    [Fact]
    public void TitleTypesALetterAtATimeThenWakesTheMenu()
    {
        Load(0);
        var title = Get<Text>("Title");
        var click = Get<AudioSource>("Title Click");
        var menu = Get<MenuSelector>("Selector");
        var seen = new List<string> { "" };
        for (int i = 0; i < 60; i++)
        {
            // The menu is awake exactly when the title reads MENU, and each new letter must start
            // the click.
            Assert.Equal(title.text == "MENU", menu.alive);
            Play("1");
            if (title.text != seen[^1])
            {
                seen.Add(title.text);
                Assert.True(click.isPlaying);
            }
        }
        Assert.Equal(new[] { "", "M", "ME", "MEN", "MENU" }, seen);
        Assert.True(menu.alive);
    }

    [Fact]
    public void IntroWipePassesOnPartway()
    {
        Load(0);
        var wipe = Get<RectangleMovement>("Intro Wipe");
        var title = Get<Typing>("Title");
        for (int i = 0; i < 60 && !title.alive; i++)
            Play("1");
        Assert.True(title.alive);
        // The title wakes while the wipe is still partway, with a scale between 1 and 39.
        Assert.InRange(wipe.transform.localScale.x, 1, 39);
        Play("60");
        Assert.Equal(0, wipe.transform.localScale.x, 3);
    }

    [Fact]
    public void MusicFadesInThenEachConfirmFadesOutOrIn()
    {
        Load(0);
        var music = Get<AudioSource>("Music");
        Play("60");
        Assert.True(music.isPlaying);
        Assert.Equal(1, music.volume, 3);
        // Confirming after S fades the music out: it is partway after 15 steps and silent 25 steps
        // later. The next Return fades it back to 1.
        Play("S Return 15");
        Assert.InRange(music.volume, 0.1f, 0.9f);
        Play("25");
        Assert.Equal(0, music.volume, 3);
        Play("Return 40");
        Assert.Equal(1, music.volume, 3);
    }
}
