using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

/// <summary>
/// The rules of this game's levels that its jobs rest on.
/// </summary>
public partial class RuleTests
{
    [Fact]
    public void A_hit_past_the_distance_at_the_edge_of_the_window_scores_100_and_0_percent()
    {
        var run = new GameRun(new Game1());
        JobTests.Boot(run);
        JobTests.Play(run).Do(() =>
        {
            JobTests.Targets(run)[0].X = 600;
            JobTests.Targets(run)[1].X = 900;
        }).Strike(() => 635).Until(() => JobTests.Timers(run).Count == 0).Do(() =>
        {
            Assert.Single((List<int>)run["Target_List"]);
            Assert.Equal(100, (int)run["Score_Target"]);
            Assert.Equal(0, ((List<FloatingNumber>)run["Num_List"])[0].Digit);
        });
        Assert.True(run.Run());
    }

    [Fact]
    public void Two_targets_in_one_strike_earn_the_double_bonus()
    {
        var run = new GameRun(new Game1());
        JobTests.Boot(run);
        JobTests.Play(run).Do(() =>
        {
            JobTests.Targets(run)[0].X = 640;
            JobTests.Targets(run)[1].X = 640;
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
    public void The_music_plays_from_the_title_into_play()
    {
        var run = new GameRun(new Game1());
        JobTests.Boot(run).Do(() => Assert.True(((Cue)run["Music"]).IsPlaying));
        JobTests.Play(run).Do(() => Assert.True(((Cue)run["Music"]).IsPlaying));
        Assert.True(run.Run());
    }
}
