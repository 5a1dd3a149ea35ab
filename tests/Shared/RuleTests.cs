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
            Assert.InRange(last, 1137, 1152);
            Assert.Equal(128, pointer());
        }).Stick(-1, 0).Frames(1).Do(() => Assert.Equal(1152, pointer()));
        Assert.True(run.Run());
    }
}
