using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

/// <summary>
/// The rules that the jobs rest on, as far as they are this game's own.
/// </summary>
public partial class RuleTests
{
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
