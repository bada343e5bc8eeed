/*
 * Checks the example by typing commands into a Game and matching the text that Run or Show
 * returns. Open builds a fresh Game, presses enter, waits out the title fade, clicks a main menu
 * button and waits again before running further commands. Run feeds commands and discards their
 * reports, and Count counts one sound name in a report. Each Show empties the message and sound
 * buffers, so only the last command's report holds what that command caused. Each new Game reloads
 * the shared engine state.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The scene lives in the stand-in's static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Both fades take 2 s, so the extra commands reach a screen that is already interactable.
    /// </summary>
    private static Game Open(string button, params string[] commands)
    {
        return Run(new Game(), new[] { "enter", "wait 2", "click " + button, "wait 2" }.Concat(commands).ToArray());
    }

    /// <summary>
    /// Each report is dropped, and with it the messages and sounds it held.
    /// </summary>
    private static Game Run(Game game, params string[] commands)
    {
        foreach (string command in commands)
        {
            game.Run(command);
        }
        return game;
    }

    /// <summary>
    /// The sound name is used as a regular expression; the names checked are plain letters, so it
    /// counts literal matches.
    /// </summary>
    private static int Count(string shown, string sound)
    {
        return Regex.Matches(shown, sound).Count;
    }

    [Fact]
    public void EnterFadesTitleIntoMainMenu()
    {
        Game game = new Game();
        // The title has no controls, so the click is reported as untaken rather than blocked by a
        // fade.
        Assert.Contains("takes no", game.Run("click start"));
        string shown = game.Run("enter");
        Assert.Contains("[Title] (fading)", shown);
        Assert.Contains("sounds: EnterPressed", shown);
        // 1.5 s is 96 frames, which is still mid fade; 0.5 s more makes 128 frames, or 2 s, and
        // the main menu then takes commands.
        Assert.Contains("[Main menu] (fading)", game.Run("wait 1.5"));
        Assert.Contains("takes nothing while it fades", game.Run("click options"));
        Assert.Contains("[Main menu] takes", game.Run("wait 0.5"));
        Assert.Contains("sounds: EnterPressed", new Game().Run("keypad"));
    }

    [Fact]
    public void MainMenuOpensEachScreen()
    {
        Assert.Contains("[Clock] takes", Open("start").Show());
        Assert.Contains("[Settings] takes", Open("options").Show());
        Game game = Open("credits");
        Assert.Contains("[Credits] takes", game.Show());
        game.Run("click back");
        Assert.Contains("[Main menu] takes", game.Run("wait 2"));
        // A quit ends the report with Quit in place of the screen line.
        Assert.EndsWith("Quit", game.Run("click quit"));
        Assert.True(game.quit);
    }

    [Fact]
    public void SettingsFieldsKeepOldValueOnBadInput()
    {
        Game game = Open("options");
        (string command, string error)[] checks =
        {
            ("type days abc", "Number of days is not a number"),
            ("type days 0", "Number of days is not greater than 0"),
            ("type days 2", "error: \n"),
            ("type startday 2", "error: \n"),
            ("type days 1", "Number of days is less than starting day"),
            ("type startday 1", "error: \n"),
            ("type hours 25", "Number of hours is greater than 24"),
            ("type hours x", "Number of hours is not a number"),
            ("type startday 3", "Starting day is greater than number of days, set number of days first"),
            ("type startday 0", "Starting day is not greater than 0"),
            ("type starthour 25", "Starting hour is greater than 24"),
            ("type lasthour 0", "Last day hour is not greater than 0"),
            ("type scale -1", "Time scale is not greater than 0"),
            ("type scale x", "Time scale is not a number"),
            ("toggle nights off", "Last Day Hour is not set within the day hours"),
            ("type lasthour 18", "error: \n"),
            ("toggle nights off", "error: \n"),
            ("type starthour 20", "Last Day Hour is not set within the day hours"),
            ("type lasthour 20", "Last Day Hour is not set within the day hours"),
            ("type hours 4", "Last Day Hour is not set within the day hours"),
            ("type scale 3600", "error: \n"),
        };
        // A refused input leaves the old value, so each row's outcome depends on the rows before
        // it. For example, "type days 1" fails only because the starting day is 2 by then, and the
        // last rows run with nights off and the last hour at 18.
        foreach ((string command, string error) in checks)
        {
            Assert.Contains(error, game.Run(command));
        }
        // Apply moves to the clock screen, which needs 2 s to fade in before start can be clicked.
        Run(game, "click apply", "wait 2", "click start");
        // Two days of twelve hours, no nights, ending at 18: the run stops at the first day's end.
        Assert.Contains("Dawn of / The Second Day / -12 Hours Remain-", game.Run("wait 12.1"));
    }

    [Fact]
    public void SlidersSetMixerInDecibels()
    {
        // The expected levels are 20·log10 of the slider value: 0.5 gives -6.02, printed as -6.0,
        // and 0.1 gives -20.0.
        Game game = Open("options", "slide music 0.5", "slide effects 0.1");
        Assert.Contains("musicVolume -6.0 dB, sfxVolume -20.0 dB", game.Show());
    }

    [Fact]
    public void ApplyHandsSettingsToClock()
    {
        // Back doesn't apply anything, yet the typed days and scale take effect at the later
        // apply, because the fields keep what was typed.
        Game game = Open("options", "type days 2", "type scale 3600", "click back", "wait 2");
        Assert.Contains("[Main menu] takes", game.Show());
        Run(game, "click options", "wait 2", "click apply");
        Assert.Contains("[Clock] takes", game.Run("wait 2"));
        game.Run("click start");
        // At scale 3600, a clock hour takes one second in these tests, so 24.1 s lands just past
        // the start of day two, the final one.
        Assert.Contains("button Last | sun | Dawn of / The Final Day / -24 Hours Remain-", game.Run("wait 24.1"));
        // Settings applied mid-run, starting on the last day, start a new run on that day.
        Run(game, "click back", "wait 2", "click options", "wait 2", "type startday 2", "click apply", "wait 2", "click start");
        Assert.Contains("button Last | moon | Night of / The Final Day / -12 Hours Remain-", game.Run("wait 12.1"));
    }

    [Fact]
    public void ClockRunsDaysAndNights()
    {
        Game game = Open("options", "type scale 3600", "click apply", "wait 2");
        // The click's report shows the first day's label before any frame runs.
        Assert.Contains("button 1st | sun", game.Run("click start"));
        string shown = game.Run("wait 12.1");
        Assert.Contains("button 1st | moon | Night of / The First Day / -60 Hours Remain-", shown);
        // Index 3 of the split report is the sounds line, after the screen, clock and viewport
        // lines; ScreenAppears is the last sound started in this wait.
        Assert.EndsWith("ScreenAppears", shown.Split('\n')[3].Trim());
        Assert.Contains("sounds: NightEnters", game.Run("wait 2"));
        // 12.1 + 2 + 10 s is just past 24 clock hours: dawn of day two at hour 6, with 48 of the
        // 72 hours left.
        Assert.Contains("hour 6 | button 2nd | sun | Dawn of / The Second Day / -48 Hours Remain-", game.Run("wait 10"));
        Assert.Contains("sounds: MorningEnters", game.Run("wait 2"));
        Assert.Contains("button Last | sun | Dawn of / The Final Day / -24 Hours Remain-", game.Run("wait 22"));
        // 72.1 s after the start, all three days are used up.
        Assert.Contains("button Finished", game.Run("wait 24"));
        // Clicking the finished button restores the Start label and the sun, and the clock fades
        // back to the main menu.
        Assert.Contains("button Start | sun", game.Run("click start"));
        Assert.Contains("[Main menu] takes", game.Run("wait 2"));
        Run(game, "click start", "wait 2");
        // A new run starts again from the settings, not from where the last one stopped.
        Assert.Contains("button 1st | sun", game.Run("click start"));
        Assert.Contains("Night of / The First Day / -60 Hours Remain-", game.Run("wait 12.1"));
    }

    [Fact]
    public void RunStoppedInTheNightRestartsAtDawn()
    {
        // Two days from hour 6 to hour 22 of day two make 24 + 16 = 40 clock hours.
        string[] runStoppedAt22 = { "type days 2", "type lasthour 22", "type scale 3600", "click apply", "wait 2", "click start" };
        Game game = Open("options", runStoppedAt22);
        string shown = game.Run("wait 40.1");
        Assert.Contains("button Finished | moon", shown);
        // The run ends at night, yet the viewport is back at full size.
        Assert.Contains("viewport 0,0 1920x1080", shown);
        // Finished returns to the main menu, and the next run starts at dawn: 12.1 s later it is
        // night with 40 - 12 = 28 hours left.
        Run(game, "click start", "wait 2", "click start", "wait 2", "click start");
        Assert.Contains("Night of / The First Day / -28 Hours Remain-", game.Run("wait 12.1"));
        // Reapplying the same settings after a run that stopped at night also starts at dawn.
        game = Run(Open("options", runStoppedAt22), "wait 40.1", "click back", "wait 2", "click options", "wait 2", "click apply", "wait 2", "click start");
        Assert.Contains("Night of / The First Day / -28 Hours Remain-", game.Run("wait 12.1"));
    }

    [Fact]
    public void BellTollsAndNightShrinksView()
    {
        Game game = Open("options", "type scale 3600", "click apply", "wait 2", "click start");
        // 11.4 s is 730 frames (11.40625 s), and each 0.1 s wait is 6 frames (0.09375 s), so the
        // two windows end at 11.5 s and 11.59375 s with one toll in each.
        Assert.Equal(0, Count(game.Run("wait 11.4"), "BellTolls"));
        Assert.Equal(1, Count(game.Run("wait 0.1"), "BellTolls"));
        Assert.Equal(1, Count(game.Run("wait 0.1"), "BellTolls"));
        Assert.Equal(1920, game.mainCamera.pixelRect.width);
        // 11.9 s is 762 frames, reaching 23.5 s; the 0.2 s wait is 13 frames and ends at 23.703125
        // s with three tolls and the view at 0.79 of the screen.
        game.Run("wait 11.9");
        Assert.Equal(3, Count(game.Run("wait 0.2"), "BellTolls"));
        Assert.Equal(1920 * 0.79f, game.mainCamera.pixelRect.width, 2);
        Assert.Equal(1080 * 0.79f, game.mainCamera.pixelRect.height, 2);
        // The canvas scale matches the viewport fraction in the same frame.
        Assert.Equal(0.79f, game.canvas.scaleFactor, 3);
        // 32 more frames reach 24.203125 s, past the start of day two, where the view and the
        // scale are back to full.
        Assert.Contains("viewport 0,0 1920x1080 | canvas scale 1.00", game.Run("wait 0.5"));
    }

    [Fact]
    public void ClockWithoutNightsStopsEachDay()
    {
        // Eight day hours from hour 20 with no nights: each day ends at hour 4 and the button goes
        // back to Start, and the last day ends at hour 2.
        Game game = Open("options", "type hours 8", "type starthour 20", "type lasthour 2", "toggle nights off", "type scale 3600", "click apply", "wait 2");
        Assert.Contains("button 1st", game.Run("click start"));
        // Three days of 8 hours, less the 2 hours cut from the last day, make 22 hours; after day
        // one, 14 remain.
        Assert.Contains("button Start | sun | Dawn of / The Second Day / -14 Hours Remain-", game.Run("wait 8.1"));
        Assert.Contains("button 2nd", game.Run("click start"));
        Assert.Contains("button Start | sun | Dawn of / The Third Day / -6 Hours Remain-", game.Run("wait 8.1"));
        Assert.Contains("button Last", game.Run("click start"));
        // The hour wraps past midnight: 20 + 5.9 shows 1, and 0.2 s more reaches hour 2, the last
        // hour, with Finished.
        Assert.Contains("hour 1 | button Last", game.Run("wait 5.9"));
        Assert.Contains("hour 2 | button Finished", game.Run("wait 0.2"));
        // Clicking Finished starts the fade away from the clock.
        Assert.Contains("[Clock] (fading)", game.Run("click start"));
    }

    [Fact]
    public void AudioManagerPlaysAndCleansUp()
    {
        Game game = new Game();
        // The static instance is the manager Build made, since the new Game reloaded the scene.
        AudioManager audio = AudioManager.instance;
        Assert.True(audio == game.audioManager);
        AudioClip theme = AudioClip.Create("Theme", 44100, 1, 44100, false);
        audio.musicClips.Add(new AudioManager.AudioClipPair { name = "Theme", clip = theme });
        audio.PlayMusic("Theme");
        AudioSource music = audio.GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        audio.StopMusic();
        Assert.False(music.isPlaying);
        audio.PlayMusic(theme);
        audio.PlaySFX("BellTolls");
        audio.PlaySFX(theme);
        // The new Game's Load emptied Engine.sounds and no report has run since, so the list holds
        // just these four starts, in order.
        Assert.Equal(new[] { "Theme", "Theme", "BellTolls", "Theme" }, Engine.sounds);
        // Two sound effects leave two children; 1.1 s (70 frames, 1.09375 s) later, past their 1 s
        // clips, none remain.
        Assert.Equal(2, audio.transform.childCount);
        game.Run("wait 1.1");
        Assert.Equal(0, audio.transform.childCount);
        // A name that isn't in sfxClips throws.
        Assert.Throws<InvalidOperationException>(() => audio.PlaySFX("Missing"));
    }

    [Fact]
    public void DayNamesAndOrdinals()
    {
        Game game = new Game();
        // 11, 12 and 13 take "th" although they end in 1, 2 and 3, and so does 112.
        foreach ((int day, string text) in new[] { (1, "1st"), (2, "2nd"), (3, "3rd"), (11, "11th"), (12, "12th"), (13, "13th"), (22, "22nd"), (112, "112th") })
        {
            game.buttonText.DayText(day);
            Assert.Equal(text, game.buttonLabel.text);
        }
        foreach ((int day, string text) in new[] { (1, "First"), (2, "Second"), (3, "Third"), (5, "Fifth"), (8, "Eighth"), (12, "Twelfth"), (20, "Twentieth"), (21, "Twenty First"), (115, "One Hundred Fifteenth") })
        {
            // Day names above twenty are built from parts: 21 gives Twenty First and 115 gives One
            // Hundred Fifteenth.
            game.newDayScript.ChangeText(day, false, 0);
            Assert.Equal("The " + text + " Day", game.dayText.text);
        }
        // With the fourth argument true, day 7 shows as Final in place of its ordinal.
        game.newDayScript.ChangeText(7, true, 0, true);
        Assert.Equal("The Final Day", game.dayText.text);
    }
}
