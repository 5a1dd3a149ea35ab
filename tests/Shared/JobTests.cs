// Test of the jobs that both games do alike, shared by both test projects: each project compiles it with
// its game's namespace, and its own part of JobTests says how a level of that game is started and read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

/// <summary>
/// One test a job of the game, each run for real through Game1 as Program runs it.
/// </summary>
public partial class JobTests
{
    /// <summary>
    /// Queues three steps and returns the same run so calls chain: wait for the idle title, hold
    /// Start for three frames and release it for three, then wait until the game reports its data
    /// loaded with nothing in the way. Every job test begins from here.
    /// </summary>
    internal static GameRun Boot(GameRun run) => run.Until(() => run.State == "Title" && run.Idle).Press(Buttons.Start).Until(() => (bool)run["DataLoaded"] && run.Idle);

    /// <summary>
    /// Moves down the main menu to the item and chooses it.
    /// </summary>
    internal static GameRun Choose(GameRun run, int item)
    {
        // Each Press first waits for Idle before holding its button, so item 3 queues three
        // DPadDown presses, each one settled before the next, and then the A.
        for (int a = 0; a < item; a++)
            run.Press(Buttons.DPadDown);
        // The run is returned so the caller can chain the wait for the screen that the chosen item
        // opens.
        return run.Press(Buttons.A);
    }

    /// <summary>
    /// The save lies under the run's saves folder in a folder named by the game's File_Name, in a
    /// file of that name plus .sav. This matches the one-folder-per-container layout that
    /// StorageDevice makes under SavesFolder.
    /// </summary>
    internal static string SaveFile(GameRun run)
    {
        string name = (string)run["File_Name"];
        return Path.Combine(run.Saves, name, name + ".sav");
    }

    /// <summary>
    /// Writes a save with the two tables' scores, for the game to load.
    /// </summary>
    internal static void Save(GameRun run, int[] play, int[] sniper)
    {
        // Rows 0 to 9 of both tables are assigned, so the new SaveGameData must come with two
        // arrays of at least ten entries, and play and sniper must each hold ten scores.
        var data = new Game1.SaveGameData();
        for (int a = 0; a < 10; a++)
        {
            // The names P0 to P9 and S0 to S9 let a test tell which row of which table it sees, as
            // the later check of table[0].Name against P0 does.
            data.Score_Play[a] = new score { Name = "P" + a, Score = play[a], Level = 1 };
            data.Score_Sniper[a] = new score { Name = "S" + a, Score = sniper[a], Level = 1 };
        }
        // The container folder is made first because a fresh run's saves folder is empty, and
        // File.Create throws when the folder is missing.
        Directory.CreateDirectory(Path.GetDirectoryName(SaveFile(run)));
        // The using closes the file before Run starts the game, so the game can open it to load.
        using (var stream = File.Create(SaveFile(run)))
            new XmlSerializer(typeof(Game1.SaveGameData)).Serialize(stream, data);
    }

    /// <summary>
    /// Stops everyone walking.
    /// </summary>
    internal static void Freeze(GameRun run)
    {
        // With Speed at zero the walkers stay where Place puts them between strikes, which LineUp,
        // Clear and the strike positions rely on.
        foreach (person walker in People(run))
            walker.Speed = 0;
    }

    /// <summary>
    /// An x in the pointer's range where a strike misses all of the walkers given.
    /// </summary>
    internal static float Clear(IEnumerable<person> walkers) => Enumerable.Range(0, 100).Select(a => 140f + a * 10).First(x => walkers.All(walker => Math.Abs(X(walker) - x) > 45));

    /// <summary>
    /// Stands the level's targets 500 pixels apart from x 400.
    /// </summary>
    internal static void LineUp(GameRun run)
    {
        // With two targets, they stand at x 400 and 900, the x values that WinLevel and
        // HitTheOthers strike.
        List<person> targets = Targets(run);
        for (int a = 0; a < targets.Count; a++)
            Place(targets[a], 400 + 500 * a);
    }

    /// <summary>
    /// Strikes each target after the first, lined up.
    /// </summary>
    internal static GameRun HitTheOthers(GameRun run)
    {
        // The loop starts at 1 because WinLevel strikes the first target at 400 itself. With
        // LevelTargets 1 it queues nothing; with 2 it strikes once at 900.
        for (int a = 1; a < LevelTargets; a++)
        {
            // x is declared inside the loop so that each Strike lambda captures its own value. The
            // lambdas run later, frame by frame, after the loop has ended.
            float x = 400 + 500 * a;
            run.Strike(() => x);
        }
        return run;
    }

    /// <summary>
    /// Wins the level with a strike on each target and waits for its bonuses to be counted.
    /// </summary>
    internal static GameRun WinLevel(GameRun run) => HitTheOthers(run.Do(() => LineUp(run)).Strike(() => 400))
        .Until(() => (bool)run["Win"] && People(run).Count == 0 && (int)run["Score"] == (int)run["Score_Target"]);

    /// <summary>
    /// Places the level's five strikes where they miss every target.
    /// </summary>
    internal static GameRun Lose(GameRun run)
    {
        // aim is filled in by a step once the script reaches it, because the targets only exist
        // once play has begun; the five Strike lambdas read it after that.
        float aim = 0;
        run.Do(() => aim = Clear(Targets(run)));
        // Five strikes, the number of Bolts that a new level is asserted to start with.
        for (int a = 0; a < 5; a++)
            run.Strike(() => aim);
        return run;
    }

    /// <summary>
    /// Wins the first level and loses the second, with the score counted up.
    /// </summary>
    internal static GameRun LoseWithAScore(GameRun run) => Lose(WinLevel(Play(run)).Press(Buttons.A).Until(() => run.Idle && run.State == "Play").Do(() => Freeze(run)))
        .Until(() => (bool)run["Lose"] && (int)run["Score"] == (int)run["Score_Target"]);

    [Fact]
    public void Start_loads_shows_the_splash_then_the_title_where_Back_exits()
    {
        var run = new GameRun(new Game1());
        var seen = new List<string>();
        // This step adds State to seen only when it differs from the last entry, so frames in the
        // same state add nothing. It ends on the idle title.
        run.Until(() =>
        {
            if (seen.Count == 0 || seen[seen.Count - 1] != run.State)
                seen.Add(run.State);
            return run.State == "Title" && run.Idle;
        }).Do(() => Assert.True((bool)run["Press_Start"])).Press(Buttons.Back).Until(() => false);

        // The final Until(() => false) never finishes, so Run returns false only because the game
        // exited by itself, here from Back on the title.
        Assert.False(run.Run());
        Assert.Equal(new[] { "Load", "Splash", "Title" }, seen);
    }

    [Fact]
    public void Start_makes_the_pad_primary_creates_or_loads_the_save_shows_the_menu_and_Back_returns()
    {
        var run = new GameRun(new Game1());
        Boot(run).Do(() =>
        {
            // 0 is PlayerIndex.One, the controller that pressed Start.
            Assert.Equal(0, (int)run["Primary_Pad"]);
            Assert.False((bool)run["Press_Start"]);
            Assert.Contains("<Name>........</Name>", File.ReadAllText(SaveFile(run)));
            // The empty file that the first load made is closed, not left open after the save replaced it.
            Assert.DoesNotContain(Directory.GetFiles("/proc/self/fd"), handle => (new FileInfo(handle).LinkTarget ?? "").StartsWith(SaveFile(run)));
        }).Press(Buttons.Back).Do(() => Assert.True((bool)run["Press_Start"]));
        Assert.True(run.Run());

        // This second game gets a fresh saves folder, and Save writes to it before Boot, so the
        // game loads these scores instead of creating a save.
        run = new GameRun(new Game1());
        Save(run, new[] { 900, 800, 700, 600, 500, 400, 300, 200, 100, 50 }, new int[10]);
        Boot(run).Do(() =>
        {
            var table = ((highscore)run["Highscore"]).Score_Play;
            Assert.Equal("P0", table[0].Name);
            // 50 is the tenth score given, so all ten rows loaded in order.
            Assert.Equal(50, table[9].Score);
        });
        Assert.True(run.Run());
    }

    [Theory]
    [InlineData(true, 6)]
    [InlineData(false, 5)]
    public void Menu_moves_and_wraps_over_its_items(bool trial, int items)
    {
        // A trial menu is expected to have six items and a full copy five.
        var run = new GameRun(new Game1(), trial);
        // Up from the first item wraps to the last, at index items - 1.
        Boot(run).Press(Buttons.DPadUp).Do(() => Assert.Equal(items - 1, (int)run["Menu_Selection"]));
        // The stick moves the selection too. Each push is held for three frames and released for
        // three, so it steps one item, and items pushes come full circle back to the last item.
        for (int a = 0; a < items; a++)
            run.Stick(0, -1).Frames(3).Stick(0, 0).Frames(3);
        // Down from the last item wraps to 0.
        run.Do(() => Assert.Equal(items - 1, (int)run["Menu_Selection"])).Press(Buttons.DPadDown).Do(() => Assert.Equal(0, (int)run["Menu_Selection"]));
        Assert.True(run.Run());
    }

    [Fact]
    public void High_scores_switch_tables_with_X_and_B_leaves()
    {
        var run = new GameRun(new Game1());
        // The top of the play table is 500 and the top of the sniper table is 900, so Display[0]
        // shows which table is on screen.
        Save(run, new[] { 500, 400, 300, 200, 100, 0, 0, 0, 0, 0 }, new[] { 900, 0, 0, 0, 0, 0, 0, 0, 0, 0 });
        // This is read before Boot, so the assertions below hold only if the game keeps this same
        // object and fills it when it loads.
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
    public void The_menu_turns_the_music_category_off_and_on()
    {
        var run = new GameRun(new Game1());
        // This reads element 0 of the private _volume array inside the game's Volume object.
        Func<float> volume = () => ((float[])GameRun.Get(run["Volume"], "_volume"))[0];
        Boot(run);
        // Choosing item 3 turns the music off, with the volume at 0, and choosing it again turns
        // it back on, with the volume at 1.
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
        // Convert.ToSingle lets one reader compare both int and float fields of the gallery
        // object.
        Func<string, float> gallery = name => Convert.ToSingle(GameRun.Get(run["MIROVIA"], name));
        Boot(run);
        // The gallery opens on image 24. Holding right scrolls until image 47, and after release
        // the move under way settles on 48. One more right wraps to 0 and left wraps back to 48. A
        // zooms in fully, the first B zooms out and stays in the gallery, and the second B leaves.
        Choose(run, 4).Until(() => run.State == "MIROVIA" && run.Idle).Do(() => Assert.Equal(24, gallery("Image")))
            .Do(() => VirtualGamePad.SetButton(Buttons.DPadRight, true)).Until(() => gallery("Image") == 47).Do(() => VirtualGamePad.SetButton(Buttons.DPadRight, false))
            .Until(() => gallery("Move_Duration") == 0).Do(() => Assert.Equal(48, gallery("Image")))
            .Press(Buttons.DPadRight).Until(() => gallery("Move_Duration") == 0).Do(() => Assert.Equal(0, gallery("Image")))
            .Press(Buttons.DPadLeft).Until(() => gallery("Move_Duration") == 0).Do(() => Assert.Equal(48, gallery("Image")))
            .Press(Buttons.A).Until(() => gallery("Zoom_Timer") == gallery("Zoom_Timer_Max"))
            .Press(Buttons.B).Until(() => gallery("Zoom_Timer") == 0).Do(() => Assert.Equal("MIROVIA", run.State))
            .Press(Buttons.B).Until(() => run.State == "Title" && run.Idle);
        // Back leaves the gallery at once from a fresh entry, with no zoom step.
        Choose(run, 4).Until(() => run.State == "MIROVIA" && run.Idle).Press(Buttons.Back).Until(() => run.State == "Title" && run.Idle);
        Assert.True(run.Run());
    }

    [Fact]
    public void Start_pauses_with_the_video_A_toggles_its_sound_and_Start_or_B_resumes()
    {
        var run = new GameRun(new Game1());
        // dynamic reaches the player's State and Volume without naming the field's type.
        dynamic player = run["player"];
        Boot(run);
        // Pausing plays the video and sets its texture. A toggles the volume between 0 and 1,
        // Start resumes and stops the video, and the second pause is ended with B instead.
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
        // Hold is used rather than Press because Press waits for Idle, which stays false while the
        // Guide's box is visible. A answers the box at its first button, Keep Playing; after
        // DPadDown moves the focus down, A returns to the title.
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

    [Fact]
    public void Play_scores_a_hit_by_accuracy_wins_counts_the_bonuses_and_A_goes_to_the_next_level_and_stage()
    {
        var run = new GameRun(new Game1());
        // Each strike spends one of the five bolts, so after one strike per target, 5 -
        // LevelTargets bolts remain to be counted as bonus.
        int bolts = 5 - LevelTargets, survivors = 0;
        person target = null;
        Boot(run);
        Play(run).Do(() =>
        {
            // LineUp stands the first target at 400, so the strike at 408 lands 8 pixels off its
            // centre.
            LineUp(run);
            target = Targets(run)[0];
        }).Strike(() => 408).Until(() => Timers(run).Count == 0).Do(() =>
        {
            // 200 in the middle, down to 100 where the strike and the target stop overlapping.
            float distance = ((Texture2D[])run["image_timer_point"])[0].Width / 2 + ((Texture2D[])run["image_person"])[target.Num].Width / 2;
            // For example, if the two half-widths summed to 40, a strike 8 off would give
            // Lerp(200, 100, 0.2) = 180 points, and the percent shown would be 80.
            int points = (int)MathHelper.Lerp(200, 100, Math.Abs((float)run["Pointer"] - X(target)) / distance);
            Assert.Equal(points, (int)run["Score_Target"]);
            Assert.Equal(points - 100, Percent(run));
        });
        HitTheOthers(run).Until(() => (bool)run["Win"]).Do(() =>
        {
            Assert.Equal(bolts, (int)run["Bolts"]);
            // The people still walking when the level is won are the survivors that the man bonus
            // pays for.
            survivors = People(run).Count;
        }).Until(() => (int)run["Bolts"] == 0 && People(run).Count == 0 && (int)run["Score"] == (int)run["Score_Target"]).Do(() =>
        {
            // Each remaining bolt and each survivor is worth 50. The bonuses are counted until no
            // bolts or people remain and Score reaches Score_Target.
            Assert.Equal(50 * bolts, (int)run["Bolt_Bonus"]);
            Assert.Equal(50 * survivors, (int)run["Man_Bonus"]);
        }).Press(Buttons.A).Until(() => run.Idle && run.State == "Play").Do(() =>
        {
            // The next level starts on stage 1 with all five bolts again.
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
        bool named = false;
        Boot(run);
        // This check runs every frame until Lose. It fails if Lose shows while a strike's timer is
        // still running, so the loss must wait for the last strike's result.
        Lose(Play(run)).Until(() =>
        {
            Assert.False((bool)run["Lose"] && Timers(run).Count > 0);
            return (bool)run["Lose"];
        }).Do(() => Assert.Equal(0, (int)run["Score_Target"])).Press(Buttons.A).Until(() =>
        {
            // named latches if a name box appears at any point on the way back to the title; a
            // trial must never ask for a name.
            named |= Guide.IsVisible;
            return run.State == "Title" && run.Idle;
        }).Do(() => Assert.False(named));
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
            // Clear is taken over all the people, not just the targets, so the two strikes touch
            // no one. Two timers running at once show that strikes are not limited.
            aim = Clear(People(run));
        }).Strike(() => aim).Strike(() => aim).Do(() => Assert.Equal(2, Timers(run).Count))
            .Until(() => Timers(run).Count == 0).Do(() =>
        {
            Assert.False((bool)run["Lose"]);
            person target = Targets(run)[0];
            bystander = People(run).First(walker => walker != target);
            // The bystander is moved 300 from the target, toward the screen's middle at 640, so it
            // stays within the pointer's range. The strike on it is then well beyond the 45-pixel
            // overlap that Clear keeps from the target.
            Place(bystander, X(target) > 640 ? X(target) - 300 : X(target) + 300);
        }).Strike(() => X(bystander)).Until(() => (bool)run["Lose"]).Do(() => Assert.False((bool)run["Win"]));
        Assert.True(run.Run());
    }

    [Fact]
    public void A_new_high_score_takes_the_name_into_the_table_in_order_saves_it_and_the_next_start_loads_it()
    {
        var run = new GameRun(new Game1(), trial: false);
        // The asserted table puts the new score at index 4, so it must fall between 200 and 1000.
        Save(run, new[] { 2000, 1500, 1200, 1000, 200, 100, 0, 0, 0, 0 }, new int[10]);
        var shown = (highscore)run["Highscore"];
        int score = 0;
        Boot(run);
        LoseWithAScore(run).Do(() => score = (int)run["Score"]).Press(Buttons.A).Until(() => Guide.IsVisible).Do(() =>
        {
            var box = GameRun.Get(typeof(Guide).GetField("Box", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null), "Typed");
            Assert.Equal(Environment.UserName, box.ToString());
            ((System.Text.StringBuilder)box).Clear().Append("A very long player name");
        }).Hold(Buttons.A).Until(() => run.State == "Highscores" && run.Idle).Do(() =>
        {
            Assert.False(shown.Sniper);
            Assert.Equal(new[] { 2000, 1500, 1200, 1000, score, 200, 100, 0, 0, 0 }, shown.Score_Play.Select(row => row.Score));
            // The typed name is cut to its first 15 characters.
            Assert.Equal("A very long pla", shown.Score_Play[4].Name);
            // Level 2 is the level that was lost, after winning the first.
            Assert.Equal(2, shown.Score_Play[4].Level);
            Assert.Contains("<Name>A very long pla</Name>", File.ReadAllText(SaveFile(run)));
        });
        Assert.True(run.Run());

        // A new game on the same saves folder loads back what the first game saved.
        run = new GameRun(new Game1(), false, run.Saves);
        Boot(run).Do(() => Assert.Equal(score, ((highscore)run["Highscore"]).Score_Play[4].Score));
        Assert.True(run.Run());
    }
}
