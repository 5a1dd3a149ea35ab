// Tests of the rules that both games share, compiled into both test projects with the game's namespace.
using System;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

/// <summary>
/// The rules that the jobs rest on, where a slip gives a wrong result.
/// </summary>
public partial class RuleTests
{
    [Fact]
    public void A_hit_past_the_distance_at_the_edge_of_the_window_scores_100_and_0_percent()
    {
        var run = new GameRun(new Game1());
        JobTests.Boot(run);
        JobTests.Play(run).Do(() => JobTests.LineUp(run)).Strike(() => 435).Until(() => JobTests.Timers(run).Count == 0).Do(() =>
        {
            Assert.Equal(JobTests.LevelTargets - 1, JobTests.Targets(run).Count);
            Assert.Equal(100, (int)run["Score_Target"]);
            Assert.Equal(0, JobTests.Percent(run));
        });
        Assert.True(run.Run());
    }

    [Fact]
    public void Two_targets_in_one_strike_earn_the_double_bonus()
    {
        var run = new GameRun(new Game1());
        JobTests.Play(JobTests.TwoTargets(JobTests.Boot(run))).Do(() =>
        {
            Assert.Equal(2, JobTests.Targets(run).Count);
            JobTests.Targets(run).ForEach(target => JobTests.Place(target, 640));
        }).Strike(() => 640).Until(() => (bool)run["Win"]).Do(() =>
        {
            var bonus = (bonus)run["Bonus"];
            Assert.True(bonus.Active);
            Assert.Same(run["image_double"], bonus.Image);
            Assert.Equal(200 + 200 + 2 * 100, (int)run["Score_Target"]);
        });
        Assert.True(run.Run());
    }

    [Fact]
    public void A_cancelled_name_box_enters_the_gamertag()
    {
        var run = new GameRun(new Game1(), trial: false);
        JobTests.Boot(run);
        JobTests.LoseWithAScore(run).Press(Buttons.A).Until(() => Guide.IsVisible).Hold(Buttons.B).Until(() => run.State == "Highscores" && run.Idle)
            .Do(() => Assert.Equal(Environment.UserName, ((highscore)run["Highscore"]).Score_Play[0].Name));
        Assert.True(run.Run());
    }

    [Fact]
    public void The_stick_moves_the_pointer_which_wraps_between_x_128_and_1152()
    {
        var run = new GameRun(new Game1());
        Func<float> pointer = () => (float)run["Pointer"];
        float last = 0;
        JobTests.Boot(run);
        // Pushing the stick fully right makes the pointer climb each frame, and the condition
        // records every non-decreasing value in last, stopping on the first drop, which is the
        // wrap.
        JobTests.Play(run).Do(() => last = pointer()).Stick(1, 0).Until(() =>
        {
            if (pointer() >= last)
            {
                last = pointer();
                return false;
            }
            return true;
        }).Do(() =>
        {
            // last is the final position before the wrap, so it must lie within one frame's step
            // below 1152, while the new position sits at exactly 128.
            Assert.InRange(last, 1137, 1152);
            Assert.Equal(128, pointer());
        }).Stick(-1, 0).Frames(1).Do(() => Assert.Equal(1152, pointer()));
        Assert.True(run.Run());
    }
}
