using System;
using Microsoft.Xna.Framework;
using TriviaGame;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One TrivGame made as Program makes it, ticked frame by frame, with the gamepad stand-in
/// attached as pad One. Time is counted in the game's own updates, which a slow frame can run
/// several of.
/// </summary>
sealed class GameRun : IDisposable
{
    public readonly TrivGame Game = new TrivGame();
    public bool Exited;
    readonly UpdateCounter updates;

    public GameRun()
    {
        Game.Exiting += (sender, args) => Exited = true;
        updates = new UpdateCounter(Game);
        Game.Components.Add(updates);
        VirtualGamePad.Attach();
        Game.RunOneFrame();
    }

    public void Frames(int count)
    {
        int until = updates.Count + count;
        while (updates.Count < until && !Exited)
            Game.RunOneFrame();
    }

    /// <summary>
    /// Holds the button for exactly 12 updates, which Level select's 200 ms poll sees once, lets
    /// it go, then runs the frames after.
    /// </summary>
    public void Press(string button, int framesAfter = 1)
    {
        VirtualGamePad.Press(button);
        updates.ReleaseAt(updates.Count + 12, button);
        Frames(12);
        Frames(framesAfter);
    }

    /// <summary>
    /// Answers on the Questions screen once its text has faded in (0.8 a second).
    /// </summary>
    public void Answer(string button)
    {
        Frames(80);
        Press(button);
    }

    /// <summary>
    /// Enters the screen and runs 13 frames, so that Level select polls the pads once with no
    /// button down and takes the next press as fresh.
    /// </summary>
    public void Enter(TrivGame.GameStateEnum state)
    {
        Game.GameState = state;
        Frames(13);
    }

    public void Dispose()
    {
        Game.Dispose();
    }

    /// <summary>
    /// Counts the game's updates; it runs after the screen's, and lets a held button go there.
    /// </summary>
    sealed class UpdateCounter : GameComponent
    {
        public int Count;
        int releaseAt = -1;
        string button;

        public UpdateCounter(Game game)
            : base(game)
        {
        }

        public void ReleaseAt(int count, string button)
        {
            releaseAt = count;
            this.button = button;
        }

        public override void Update(GameTime gameTime)
        {
            if (++Count == releaseAt)
                VirtualGamePad.Release(button);
        }
    }
}
