using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Head_Shot_God;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

/// <summary>
/// One test a job of the game, each run for real through Game1 as Program runs it.
/// </summary>
public class JobTests
{
    internal static GameRun Boot(GameRun run) => run.Until(() => run.State == "Title" && run.Idle).Press(Buttons.Start).Until(() => (bool)run["DataLoaded"] && run.Idle);

    /// <summary>
    /// Moves down the main menu to the item and chooses it.
    /// </summary>
    internal static GameRun Choose(GameRun run, int item)
    {
        for (int a = 0; a < item; a++)
            run.Press(Buttons.DPadDown);
        return run.Press(Buttons.A);
    }

    /// <summary>
    /// Starts a level from the menu item, stops everyone walking and dismisses the help.
    /// </summary>
    internal static GameRun Play(GameRun run, int item = 0) => Choose(run, item).Until(() => run.State == "Play" && run.Idle).Do(() =>
    {
        foreach (person walker in People(run))
            walker.Speed = 0;
    }).Press(Buttons.A);

    internal static List<person> People(GameRun run) => (List<person>)run["Person"];

    internal static person Target(GameRun run) => People(run).First(walker => ((List<int>)run["Target"]).Contains(walker.Num));

    /// <summary>
    /// An x in the pointer's range where a strike misses all of the walkers given.
    /// </summary>
    internal static float Clear(IEnumerable<person> walkers) => Enumerable.Range(0, 100).Select(a => 140f + a * 10).First(x => walkers.All(walker => Math.Abs(walker.XPosition - x) > 45));

    internal static void Save(string saves, int[] play, int[] sniper)
    {
        var data = new Game1.SaveGameData();
        for (int a = 0; a < 10; a++)
        {
            data.Score_Play[a] = new score { Name = "P" + a, Score = play[a], Level = 1 };
            data.Score_Sniper[a] = new score { Name = "S" + a, Score = sniper[a], Level = 1 };
        }
        Directory.CreateDirectory(Path.Combine(saves, "Head_Shot_God_Save"));
        using (var stream = File.Create(Path.Combine(saves, "Head_Shot_God_Save", "Head_Shot_God_Save.sav")))
            new XmlSerializer(typeof(Game1.SaveGameData)).Serialize(stream, data);
    }

    [Fact]
    public void Start_loads_shows_the_splash_then_the_title_where_Back_exits()
    {
        var run = new GameRun(new Game1());
        var seen = new List<string>();
        run.Until(() =>
        {
            if (seen.Count == 0 || seen[seen.Count - 1] != run.State)
                seen.Add(run.State);
            return run.State == "Title" && run.Idle;
        }).Do(() => Assert.True((bool)run["Press_Start"])).Press(Buttons.Back).Until(() => false);

        Assert.False(run.Run());
        Assert.Equal(new[] { "Load", "Splash", "Title" }, seen);
    }

    [Fact]
    public void Start_makes_the_pad_primary_creates_or_loads_the_save_shows_the_menu_and_Back_returns()
    {
        var run = new GameRun(new Game1());
        Boot(run).Do(() =>
        {
            Assert.Equal(0, (int)run["Primary_Pad"]);
            Assert.False((bool)run["Press_Start"]);
            Assert.Contains("<Name>........</Name>", File.ReadAllText(Path.Combine(run.Saves, "Head_Shot_God_Save", "Head_Shot_God_Save.sav")));
        }).Press(Buttons.Back).Do(() => Assert.True((bool)run["Press_Start"]));
        Assert.True(run.Run());

        string saves = Directory.CreateTempSubdirectory("saves").FullName;
        Save(saves, new[] { 900, 800, 700, 600, 500, 400, 300, 200, 100, 50 }, new int[10]);
        run = new GameRun(new Game1(), saves: saves);
        Boot(run).Do(() =>
        {
            var table = ((highscore)run["Highscore"]).Score_Play;
            Assert.Equal("P0", table[0].Name);
            Assert.Equal(50, table[9].Score);
        });
        Assert.True(run.Run());
    }

    [Theory]
    [InlineData(true, 6)]
    [InlineData(false, 5)]
    public void Menu_moves_and_wraps_over_its_items(bool trial, int items)
    {
        var run = new GameRun(new Game1(), trial);
        Boot(run).Press(Buttons.DPadUp).Do(() => Assert.Equal(items - 1, (int)run["Menu_Selection"]));
        for (int a = 0; a < items; a++)
            run.Stick(0, -1).Frames(3).Stick(0, 0).Frames(3);
        run.Do(() => Assert.Equal(items - 1, (int)run["Menu_Selection"])).Press(Buttons.DPadDown).Do(() => Assert.Equal(0, (int)run["Menu_Selection"]));
        Assert.True(run.Run());
    }

    [Fact]
    public void Play_scores_a_hit_by_accuracy_wins_counts_the_bonuses_and_A_goes_to_the_next_level_and_stage()
    {
        var run = new GameRun(new Game1());
        float aim = 0;
        int survivors = 0;
        person target = null;
        Boot(run);
        Play(run).Do(() =>
        {
            target = Target(run);
            aim = target.XPosition + 8;
            Assert.Single((List<int>)run["Target"]);
        }).Strike(() => aim).Until(() => (bool)run["Win"]).Do(() =>
        {
            float distance = ((Texture2D[])run["image_timer_point"])[0].Width / 2 + ((Texture2D[])run["image_person"])[target.Num].Width / 2;
            int points = (int)MathHelper.Lerp(200, 100, Math.Abs((float)run["Pointer"] - target.XPosition) / distance);
            Assert.Equal(points, (int)run["Score_Target"]);
            Assert.Equal(points - 100, ((List<DamageNumber>)run["Num"])[0].Value);
            Assert.Equal(4, (int)run["Bolts"]);
            survivors = People(run).Count;
        }).Until(() => (int)run["Bolts"] == 0 && People(run).Count == 0 && (int)run["Score"] == (int)run["Score_Target"]).Do(() =>
        {
            Assert.Equal(200, (int)run["Bolt_Bonus"]);
            Assert.Equal(50 * survivors, (int)run["Man_Bonus"]);
        }).Press(Buttons.A).Until(() => run.Idle && run.State == "Play").Do(() =>
        {
            Assert.Equal(1, (int)run["Level"]);
            Assert.Equal(1, (int)run["Stage"]);
            Assert.False((bool)run["Win"]);
            Assert.Equal(5, (int)run["Bolts"]);
        });
        Assert.True(run.Run());
    }

    [Fact]
    public void Five_strikes_that_miss_lose_with_the_last_one_and_a_trial_goes_to_the_title_without_a_name()
    {
        var run = new GameRun(new Game1());
        float aim = 0;
        bool named = false;
        Boot(run);
        Play(run).Do(() => aim = Clear(new[] { Target(run) }));
        for (int a = 0; a < 5; a++)
            run.Strike(() => aim);
        run.Until(() =>
        {
            Assert.False((bool)run["Lose"] && ((List<timer>)run["Timer"]).Count > 0);
            return (bool)run["Lose"];
        }).Do(() => Assert.Equal(0, (int)run["Score_Target"])).Press(Buttons.A).Until(() =>
        {
            named |= Guide.IsVisible;
            return run.State == "Title" && run.Idle;
        }).Do(() => Assert.False(named));
        Assert.True(run.Run());
    }

    [Fact]
    public void The_trial_stops_at_the_sixth_level_where_A_is_refused_a_purchase_and_Sniper_Mode_is_closed()
    {
        var run = new GameRun(new Game1());
        float pointer = 0;
        Boot(run);
        Choose(run, 1).Frames(30).Do(() => Assert.Equal("Title", run.State));
        run.Press(Buttons.DPadUp).Do(() =>
        {
            GameRun.Set(run.Game, "Level", 4);
            GameRun.Set(run.Game, "Stage", 3);
        });
        Play(run).Do(() =>
        {
            Assert.Equal(5, (int)run["Level"]);
            Assert.Equal(0, (int)run["Stage"]);
            pointer = (float)run["Pointer"];
        }).Stick(1, 0).Frames(10).Stick(0, 0).Do(() => Assert.Equal(pointer, (float)run["Pointer"]))
            .Press(Buttons.A).Until(() => Guide.IsVisible).Do(() =>
        {
            Assert.Equal("MESSAGE FOR PLAYER 1", (string)GameRun.Get(run["Error"], "Title"));
            Assert.Contains("LIVE", (string)GameRun.Get(run["Error"], "Text"));
            Assert.Empty((List<timer>)run["Timer"]);
        });
        Assert.True(run.Run());
    }

    [Fact]
    public void Sniper_mode_has_unlimited_strikes_and_hitting_a_bystander_loses()
    {
        var run = new GameRun(new Game1(), trial: false);
        float aim = 0;
        person bystander = null;
        Boot(run);
        Play(run, 1).Do(() =>
        {
            Assert.True((bool)run["Sniper"]);
            Assert.Equal(0, (int)run["Bolts"]);
            aim = Clear(People(run));
        }).Strike(() => aim).Strike(() => aim).Do(() => Assert.Equal(2, ((List<timer>)run["Timer"]).Count))
            .Until(() => ((List<timer>)run["Timer"]).Count == 0).Do(() =>
        {
            Assert.False((bool)run["Lose"]);
            person target = Target(run);
            bystander = People(run).First(walker => walker != target);
            bystander.XPosition = target.XPosition > 640 ? target.XPosition - 300 : target.XPosition + 300;
        }).Strike(() => bystander.XPosition).Until(() => (bool)run["Lose"]).Do(() => Assert.False((bool)run["Win"]));
        Assert.True(run.Run());
    }

    [Fact]
    public void High_scores_switch_tables_with_X_and_B_leaves()
    {
        string saves = Directory.CreateTempSubdirectory("saves").FullName;
        Save(saves, new[] { 500, 400, 300, 200, 100, 0, 0, 0, 0, 0 }, new[] { 900, 0, 0, 0, 0, 0, 0, 0, 0, 0 });
        var run = new GameRun(new Game1(), saves: saves);
        var shown = (highscore)run["Highscore"];
        Boot(run);
        Choose(run, 2).Until(() => run.State == "Highscores" && run.Idle).Do(() =>
        {
            Assert.False(shown.Sniper);
            Assert.Equal("500", shown.Display[0]);
            Assert.Equal(0.75f, shown.Scale[0]);
        }).Press(Buttons.X).Do(() =>
        {
            Assert.True(shown.Sniper);
            Assert.Equal("900", shown.Display[0]);
        }).Press(Buttons.B).Until(() => run.State == "Title" && run.Idle);
        Assert.True(run.Run());
    }

    [Fact]
    public void A_new_high_score_takes_the_name_into_the_table_in_order_saves_it_and_the_next_start_loads_it()
    {
        string saves = Directory.CreateTempSubdirectory("saves").FullName;
        Save(saves, new[] { 2000, 1500, 1200, 1000, 200, 100, 0, 0, 0, 0 }, new int[10]);
        var run = new GameRun(new Game1(), false, saves);
        var shown = (highscore)run["Highscore"];
        float aim = 0;
        int score = 0;
        // The first level is won with one strike; the second is lost with five that miss.
        Boot(run);
        Play(run).Do(() => aim = Target(run).XPosition).Strike(() => aim)
            .Until(() => (bool)run["Win"] && People(run).Count == 0 && (int)run["Score"] == (int)run["Score_Target"])
            .Press(Buttons.A).Until(() => run.Idle && run.State == "Play").Do(() =>
        {
            foreach (person walker in People(run))
                walker.Speed = 0;
            aim = Clear(new[] { Target(run) });
        });
        for (int a = 0; a < 5; a++)
            run.Strike(() => aim);
        run.Until(() => (bool)run["Lose"] && (int)run["Score"] == (int)run["Score_Target"]).Do(() => score = (int)run["Score"])
            .Press(Buttons.A).Until(() => Guide.IsVisible).Do(() =>
        {
            var box = GameRun.Get(typeof(Guide).GetField("Box", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null), "Typed");
            Assert.Equal(Environment.UserName, box.ToString());
            ((System.Text.StringBuilder)box).Clear().Append("A very long player name");
        }).Hold(Buttons.A).Until(() => run.State == "Highscores" && run.Idle).Do(() =>
        {
            Assert.False(shown.Sniper);
            Assert.Equal(new[] { 2000, 1500, 1200, 1000, score, 200, 100, 0, 0, 0 }, shown.Score_Play.Select(row => row.Score));
            Assert.Equal("A very long pla", shown.Score_Play[4].Name);
            Assert.Equal(2, shown.Score_Play[4].Level);
            Assert.Contains("<Name>A very long pla</Name>", File.ReadAllText(Path.Combine(saves, "Head_Shot_God_Save", "Head_Shot_God_Save.sav")));
        });
        Assert.True(run.Run());

        run = new GameRun(new Game1(), false, saves);
        Boot(run).Do(() => Assert.Equal(score, ((highscore)run["Highscore"]).Score_Play[4].Score));
        Assert.True(run.Run());
    }

    [Fact]
    public void The_menu_turns_the_music_category_off_and_on()
    {
        var run = new GameRun(new Game1());
        Func<float> volume = () => ((float[])GameRun.Get(run["Volume"], "_volume"))[0];
        Boot(run).Do(() => Assert.True(((Cue)run["Music"]).IsPlaying));
        Choose(run, 3).Do(() =>
        {
            Assert.False((bool)run["Music_Is_On"]);
            Assert.Equal(0, volume());
        }).Press(Buttons.A).Do(() =>
        {
            Assert.True((bool)run["Music_Is_On"]);
            Assert.Equal(1, volume());
        });
        Assert.True(run.Run());
    }

    [Fact]
    public void The_gallery_scrolls_and_wraps_A_zooms_and_B_or_Back_leaves()
    {
        var run = new GameRun(new Game1());
        var gallery = (ScopeControls)run["MIROVIA"];
        Boot(run);
        Choose(run, 4).Until(() => run.State == "MIROVIA" && run.Idle).Do(() => Assert.Equal(24, gallery.Image))
            .Do(() => VirtualGamePad.SetButton(Buttons.DPadRight, true)).Until(() => gallery.Image == 47).Do(() => VirtualGamePad.SetButton(Buttons.DPadRight, false))
            .Until(() => gallery.Move_Duration == 0).Do(() => Assert.Equal(48, gallery.Image))
            .Press(Buttons.DPadRight).Until(() => gallery.Move_Duration == 0).Do(() => Assert.Equal(0, gallery.Image))
            .Press(Buttons.DPadLeft).Until(() => gallery.Move_Duration == 0).Do(() => Assert.Equal(48, gallery.Image))
            .Press(Buttons.A).Until(() => gallery.Zoom_Timer == gallery.Zoom_Timer_Max)
            .Press(Buttons.B).Until(() => gallery.Zoom_Timer == 0).Do(() => Assert.Equal("MIROVIA", run.State))
            .Press(Buttons.B).Until(() => run.State == "Title" && run.Idle);
        Choose(run, 4).Until(() => run.State == "MIROVIA" && run.Idle).Press(Buttons.Back).Until(() => run.State == "Title" && run.Idle);
        Assert.True(run.Run());
    }

    [Fact]
    public void Start_pauses_with_the_video_A_toggles_its_sound_and_Start_or_B_resumes()
    {
        var run = new GameRun(new Game1());
        dynamic player = run["player"];
        Boot(run);
        Play(run).Press(Buttons.Start).Frames(2).Do(() =>
        {
            Assert.True((bool)run["Pause"]);
            Assert.Equal(MediaState.Playing, (MediaState)player.State);
            Assert.NotNull(run["videoTexture"]);
        }).Press(Buttons.A).Do(() => Assert.Equal(0f, (float)player.Volume)).Press(Buttons.A).Do(() => Assert.Equal(1f, (float)player.Volume))
            .Press(Buttons.Start).Do(() =>
        {
            Assert.False((bool)run["Pause"]);
            Assert.Equal(MediaState.Stopped, (MediaState)player.State);
        }).Press(Buttons.Start).Do(() => Assert.True((bool)run["Pause"])).Press(Buttons.B).Do(() => Assert.False((bool)run["Pause"]));
        Assert.True(run.Run());
    }

    [Fact]
    public void Back_in_play_asks_to_quit_where_Keep_Playing_or_cancel_goes_on_and_Return_goes_to_the_title()
    {
        var run = new GameRun(new Game1());
        object error = run["Error"];
        Boot(run);
        Play(run).Hold(Buttons.Back).Until(() => Guide.IsVisible).Do(() =>
        {
            Assert.Equal("WARNING", (string)GameRun.Get(error, "Title"));
            Assert.Equal("QUIT GAME?", (string)GameRun.Get(error, "Text"));
        }).Hold(Buttons.A).Until(() => run.Idle).Frames(20).Do(() => Assert.Equal("Play", run.State))
            .Hold(Buttons.Back).Until(() => Guide.IsVisible).Hold(Buttons.B).Until(() => run.Idle).Frames(20).Do(() => Assert.Equal("Play", run.State))
            .Hold(Buttons.Back).Until(() => Guide.IsVisible).Hold(Buttons.DPadDown).Hold(Buttons.A).Until(() => run.State == "Title" && run.Idle);
        Assert.True(run.Run());
    }

    [Fact]
    public void A_controller_lost_in_play_is_reported()
    {
        var run = new GameRun(new Game1());
        Boot(run);
        Play(run).Do(VirtualGamePad.Detach).Until(() => Guide.IsVisible)
            .Do(() => Assert.Equal("GAMEPAD 1 DISCONNECTED", (string)GameRun.Get(run["Error"], "Title")));
        Assert.True(run.Run());
    }
}
