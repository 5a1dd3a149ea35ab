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
}
