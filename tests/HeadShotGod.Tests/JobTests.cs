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
    /// Starts a level from the menu item, stops everyone walking and dismisses the help.
    /// </summary>
    internal static GameRun Play(GameRun run, int item = 0) => Choose(run, item).Until(() => run.State == "Play" && run.Idle).Do(() => Freeze(run)).Press(Buttons.A);

    /// <summary>
    /// How many targets the first level has.
    /// </summary>
    internal const int LevelTargets = 1;

    /// <summary>
    /// Readies the next level to have two targets, as after nine levels.
    /// </summary>
    internal static GameRun TwoTargets(GameRun run) => run.Do(() => GameRun.Set(run.Game, "Point", 8));

    /// <summary>
    /// The percent shown for the first strike that hit.
    /// </summary>
    internal static int Percent(GameRun run) => ((List<DamageNumber>)run["Num"])[0].Value;

    internal static List<person> People(GameRun run) => (List<person>)run["Person"];

    internal static List<person> Targets(GameRun run) => People(run).Where(walker => ((List<int>)run["Target"]).Contains(walker.Num)).ToList();

    internal static List<timer> Timers(GameRun run) => (List<timer>)run["Timer"];

    internal static float X(person walker) => walker.XPosition;

    internal static void Place(person walker, float x) => walker.XPosition = x;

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
