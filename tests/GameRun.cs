using System;
using TriviaGame;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One TrivGame made as Program makes it, ticked frame by frame, with the gamepad stand-in
/// attached as pad One.
/// </summary>
sealed class GameRun : IDisposable
{
    public readonly TrivGame Game = new TrivGame();
    public bool Exited;

    public GameRun()
    {
        Game.Exiting += (sender, args) => Exited = true;
        VirtualGamePad.Attach();
        Game.RunOneFrame();
    }

    public void Frames(int count)
    {
        for (int i = 0; i < count && !Exited; i++)
            Game.RunOneFrame();
    }

    /// <summary>
    /// Holds the button for 12 frames, which Level select's 200 ms poll sees exactly once, lets
    /// it go, then runs the frames after.
    /// </summary>
    public void Press(string button, int framesAfter = 1)
    {
        VirtualGamePad.Press(button);
        Frames(12);
        VirtualGamePad.Release(button);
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
}
