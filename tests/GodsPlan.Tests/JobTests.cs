using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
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
    /// How many targets the first level has.
    /// </summary>
    internal const int LevelTargets = 2;

    /// <summary>
    /// Every level has two targets.
    /// </summary>
    internal static GameRun TwoTargets(GameRun run) => run;

    /// <summary>
    /// The percent shown for the first strike that hit.
    /// </summary>
    internal static int Percent(GameRun run) => ((List<FloatingNumber>)run["Num_List"])[0].Value;

    internal static List<person> People(GameRun run) => (List<person>)run["Person_List"];

    internal static List<person> Targets(GameRun run) => People(run).Where(walker => ((List<int>)run["Target_List"]).Contains(walker.Num)).ToList();

    internal static List<timer> Timers(GameRun run) => (List<timer>)run["Timer_List"];

    internal static float X(person walker) => walker.X;

    internal static void Place(person walker, float x) => walker.X = x;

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
