using Microsoft.Xna.Framework.Audio;
using Xunit;

/// <summary>
/// The rules that the jobs rest on, as far as they are this game's own.
/// </summary>
public partial class RuleTests
{
    [Fact]
    public void The_music_plays_from_the_title_into_play()
    {
        var run = new GameRun(new Game1());
        JobTests.Boot(run).Do(() => Assert.True(((Cue)run["Music"]).IsPlaying));
        JobTests.Play(run).Do(() => Assert.True(((Cue)run["Music"]).IsPlaying));
        Assert.True(run.Run());
    }
}
