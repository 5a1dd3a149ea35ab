using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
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
        JobTests.Play(run).Do(() => JobTests.Place(JobTests.Targets(run)[0], 600)).Strike(() => 635).Until(() => (bool)run["Win"]).Do(() =>
        {
            Assert.Equal(100, (int)run["Score_Target"]);
            Assert.Equal(0, ((List<DamageNumber>)run["Num"])[0].Value);
        });
        Assert.True(run.Run());
    }

    [Fact]
    public void Two_targets_in_one_strike_earn_the_double_bonus()
    {
        var run = new GameRun(new Game1());
        // As after nine levels: the next level has a second target.
        JobTests.Boot(run).Do(() => GameRun.Set(run.Game, "Point", 8));
        JobTests.Play(run).Do(() =>
        {
            Assert.Equal(2, ((List<int>)run["Target"]).Count);
            JobTests.People(run)[0].XPosition = 640;
            JobTests.People(run)[1].XPosition = 640;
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
    public void A_spent_bolt_fades_from_where_its_icon_was_drawn()
    {
        var run = new GameRun(new Game1());
        JobTests.Boot(run);
        JobTests.Play(run).Strike(() => 640).Do(() =>
        {
            var bolt = (Texture2D)run["image_bolt"];
            ghost spent = ((List<ghost>)run["Ghost"]).Last(shade => shade.Image == bolt);
            // Bolt icon a is drawn from x 128 + a * 25; the one spent is the fifth, a = 4.
            Assert.Equal(4, (int)run["Bolts"]);
            Assert.Equal(128 + 4 * 25 + bolt.Width / 2, spent.Position.X);
        });
        Assert.True(run.Run());
    }
}
