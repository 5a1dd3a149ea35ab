// Test helper shared by both test projects: runs a game for real (fast frames, saves in a temp folder) with a
// component that steps a script once a frame, after the game's own Update, and presses the controller stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

class GameRun : GameComponent
{
    const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

    /// <summary>
    /// Every game started is kept: a finished game may not be disposed, and its finalizer would quit SDL under the next.
    /// </summary>
    static readonly List<Game> Games = new List<Game>();

    readonly List<Func<bool>> steps = new List<Func<bool>>();
    int step, frames;
    Exception failure;

    /// <summary>
    /// Starts a game with a fresh saves folder, or with the given one to load what an earlier game saved.
    /// </summary>
    public GameRun(Game game, bool trial = true, string saves = null)
        : base(game)
    {
        Saves = saves ?? Directory.CreateTempSubdirectory("saves").FullName;
        StorageDevice.SavesFolder = Saves;
        Guide.IsTrialMode = trial;
        typeof(Guide).GetField("Box", Members).SetValue(null, null);
        Games.Add(game);
        game.IsFixedTimeStep = false;
        game.Components.Add(this);
    }

    public string Saves { get; }

    /// <summary>
    /// A field of the game, or of one of its objects.
    /// </summary>
    public object this[string name] => Get(Game, name);

    public static object Get(object owner, string name) => owner.GetType().GetField(name, Members).GetValue(owner);

    public static void Set(object owner, string name, object value) => owner.GetType().GetField(name, Members).SetValue(owner, value);

    public string State => this["State"].ToString();

    /// <summary>
    /// No fade, save or box in the way: the screen reads the controller.
    /// </summary>
    public bool Idle => (int)this["Fade"] == 0 && (int)this["Fade_Target"] == 0 && (int)this["SaveGameRequested"] == 0 && !Guide.IsVisible && !(bool)Get(this["Error"], "Show");

    public GameRun Until(Func<bool> done)
    {
        steps.Add(done);
        return this;
    }

    public GameRun Do(Action action) => Until(() => { action(); return true; });

    public GameRun Frames(int count)
    {
        int left = count;
        return Until(() => left-- <= 0);
    }

    /// <summary>
    /// Waits until the screen reads the controller, then holds the button down for a few frames.
    /// </summary>
    public GameRun Press(Buttons button) => Until(() => Idle).Hold(button);

    public GameRun Hold(Buttons button) => Do(() => VirtualGamePad.SetButton(button, true)).Frames(3).Do(() => VirtualGamePad.SetButton(button, false)).Frames(3);

    public GameRun Stick(float x, float y) => Do(() => VirtualGamePad.SetLeftStick(new Vector2(x, y)));

    /// <summary>
    /// Waits for play, then steers the pointer with the stick onto x and places a strike there with A.
    /// </summary>
    public GameRun Strike(Func<float> x) => Until(() => Idle && State == "Play").Until(() =>
    {
        float delta = x() - (float)this["Pointer"];
        float push = MathHelper.Clamp(delta / 15, -1, 1);
        // The stick's dead zone (0.24 of each axis) is skipped so that a push moves the pointer 15 * push.
        VirtualGamePad.SetLeftStick(new Vector2(push == 0 ? 0 : Math.Sign(push) * (0.24f + Math.Abs(push) * 0.76f), 0));
        return Math.Abs(delta) < 0.5f;
    }).Stick(0, 0).Hold(Buttons.A);

    public override void Update(GameTime gameTime)
    {
        try
        {
            while (step < steps.Count && steps[step]())
            {
                step++;
                frames = 0;
            }
            if (step == steps.Count)
                Game.Exit();
            else if (++frames > 3000)
                throw new TimeoutException("Step " + step + " did not finish in 3000 frames; the game is on " + State);
        }
        catch (Exception e)
        {
            failure = e;
            Game.Exit();
        }
    }

    /// <summary>
    /// Runs the game to the end of the script; false when the game ended by itself before that.
    /// </summary>
    public bool Run()
    {
        Game.Run();
        if (failure != null)
            throw new Exception("The script failed at step " + step, failure);
        return step == steps.Count;
    }
}
