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
    /// Starts a level from the menu item, stops everyone walking and dismisses the help.
    /// </summary>
    internal static GameRun Play(GameRun run, int item = 0) => Choose(run, item).Until(() => run.State == "Play" && run.Idle).Do(() => Freeze(run)).Press(Buttons.A);

    /// <summary>
    /// Hits the level's one target, standing at x 400.
    /// </summary>
    internal static GameRun HitTargets(GameRun run) => run.Do(() => Place(Targets(run)[0], 400)).Strike(() => 400);

    internal static List<person> People(GameRun run) => (List<person>)run["Person"];

    internal static List<person> Targets(GameRun run) => People(run).Where(walker => ((List<int>)run["Target"]).Contains(walker.Num)).ToList();

    internal static List<timer> Timers(GameRun run) => (List<timer>)run["Timer"];

    internal static float X(person walker) => walker.XPosition;

    internal static void Place(person walker, float x) => walker.XPosition = x;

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
            target = Targets(run)[0];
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
            Assert.Empty(Timers(run));
        });
        Assert.True(run.Run());
    }
}
