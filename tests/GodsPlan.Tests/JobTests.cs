using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

/// <summary>
/// The jobs of this game's levels, and how a test starts one.
/// </summary>
public partial class JobTests
{
    /// <summary>
    /// Starts a level from the menu item and stops everyone walking.
    /// </summary>
    internal static GameRun Play(GameRun run, int item = 0) => Choose(run, item).Until(() => run.State == "Play" && run.Idle).Do(() => Freeze(run));

    /// <summary>
    /// Hits the level's two targets, standing at x 400 and 900.
    /// </summary>
    internal static GameRun HitTargets(GameRun run) => run.Do(() =>
    {
        Place(Targets(run)[1], 900);
        Place(Targets(run)[0], 400);
    }).Strike(() => 400).Strike(() => 900);

    internal static List<person> People(GameRun run) => (List<person>)run["Person_List"];

    internal static List<person> Targets(GameRun run) => People(run).Where(walker => ((List<int>)run["Target_List"]).Contains(walker.Num)).ToList();

    internal static List<timer> Timers(GameRun run) => (List<timer>)run["Timer_List"];

    internal static float X(person walker) => walker.X;

    internal static void Place(person walker, float x) => walker.X = x;

    [Fact]
    public void Play_scores_a_hit_by_accuracy_wins_counts_the_bonuses_and_A_goes_to_the_next_level_and_stage()
    {
        var run = new GameRun(new Game1());
        int survivors = 0;
        List<person> targets = null;
        Boot(run);
        Play(run).Do(() =>
        {
            targets = Targets(run);
            Assert.Equal(2, targets.Count);
            targets[0].X = 400;
            targets[1].X = 900;
        }).Strike(() => 408).Until(() => Timers(run).Count == 0).Do(() =>
        {
            float distance = ((Texture2D[])run["image_timer_point"])[0].Width / 2 + ((Texture2D[])run["image_person"])[targets[0].Num].Width / 2;
            int points = (int)MathHelper.Lerp(200, 100, Math.Abs((float)run["Pointer"] - 400) / distance);
            Assert.Equal(points, (int)run["Score_Target"]);
            Assert.Equal(points - 100, ((List<FloatingNumber>)run["Num_List"])[0].Digit);
            Assert.False((bool)run["Win"]);
        }).Strike(() => 900).Until(() => (bool)run["Win"]).Do(() =>
        {
            Assert.Equal(3, (int)run["Bolts"]);
            survivors = People(run).Count;
        }).Until(() => (int)run["Bolts"] == 0 && People(run).Count == 0 && (int)run["Score"] == (int)run["Score_Target"]).Do(() =>
        {
            Assert.Equal(150, (int)run["Bolt_Bonus"]);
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
    public void The_trial_is_refused_a_purchase_with_the_LIVE_message_and_the_stage_wraps_after_four()
    {
        var run = new GameRun(new Game1());
        Boot(run);
        Choose(run, 5).Until(() => Guide.IsVisible).Do(() =>
        {
            Assert.Equal("MESSAGE FOR PLAYER 1", (string)GameRun.Get(run["Error"], "Title"));
            Assert.Contains("LIVE", (string)GameRun.Get(run["Error"], "Text"));
            Assert.True(Guide.IsTrialMode);
        }).Hold(Buttons.A).Until(() => run.Idle).Press(Buttons.DPadDown).Do(() => GameRun.Set(run.Game, "Stage", 3));
        Play(run).Do(() => Assert.Equal(0, (int)run["Stage"]));
        Assert.True(run.Run());
    }
}
