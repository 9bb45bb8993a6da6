/*
 * Plays the game screen by screen through GameRun, pressing buttons on VirtualGamePad and then
 * checking which screen is current. Enter jumps straight to a screen and runs frames before any
 * input. Press holds a button for a fixed number of updates and then runs more. Answer first waits
 * for the question text to appear. Each test builds and disposes of its own GameRun, and the
 * assembly attribute in GameRun makes the tests run one at a time.
 */
using Microsoft.Xna.Framework;
using TriviaGame;
using Xunit;
using State = TriviaGame.TrivGame.GameStateEnum;

/// <summary>
/// The game played screen by screen, driven with the gamepad stand-in.
/// </summary>
public class PlayTests
{
    [Fact]
    public void Start_OpensOnTheIntro_AndEveryScreenDraws()
    {
        // The constructor has already run one frame, so the starting screen and the back buffer
        // size can be checked at once.
        using var run = new GameRun();
        Assert.Equal(State.Intro, run.Game.GameState);
        Assert.Equal(1280, run.Game.GraphicsDevice.PresentationParameters.BackBufferWidth);
        Assert.Equal(720, run.Game.GraphicsDevice.PresentationParameters.BackBufferHeight);

        run.Enter(State.Splash);
        run.Enter(State.LevelSelect);
        // Every level is entered on the Questions screen in turn, running 13 updates on each
        // level's data.
        for (int level = 0; level < run.Game.GameLevelData.Count; level++)
        {
            run.Game.CurrentLevel = level;
            run.Enter(State.Questions);
        }
        run.Enter(State.Complete);
        Assert.Equal(State.Complete, run.Game.GameState);
    }

    [Fact]
    public void Intro_A_FadesToTheSplash()
    {
        using var run = new GameRun();
        // After the 12 held updates and 100 more, the Intro is still showing. A further 80 updates
        // reach the Splash, so the fade ends somewhere between those counts.
        run.Press("A", 100);
        Assert.Equal(State.Intro, run.Game.GameState);
        run.Frames(80);
        Assert.Equal(State.Splash, run.Game.GameState);
        Assert.False(run.Exited);
    }

    [Fact]
    public void Intro_B_QuitsTheGame()
    {
        using var run = new GameRun();
        // One press of B on the Intro ends the run; Frames stops early once Exited is set.
        run.Press("B");
        Assert.True(run.Exited);
    }

    [Fact]
    public void Splash_A_GoesToLevelSelect_AndB_BackToTheIntro()
    {
        using var run = new GameRun();
        run.Enter(State.Splash);
        run.Press("A");
        Assert.Equal(State.LevelSelect, run.Game.GameState);

        run.Enter(State.Splash);
        // B acts only when released, so extra updates are run after the release for the Splash to
        // see it up and switch.
        run.Press("B", 30);
        Assert.Equal(State.Intro, run.Game.GameState);
        Assert.False(run.Exited);
    }

    [Fact]
    public void LevelSelect_Right_MovesToTheNextLevel_AndB_BackToTheSplash()
    {
        using var run = new GameRun();
        run.Enter(State.LevelSelect);
        // Right selects level 1 and B leaves. The selection is kept: a later A on a fresh Level
        // select starts level 1.
        run.Press("Right");
        run.Press("B");
        Assert.Equal(State.Splash, run.Game.GameState);

        run.Enter(State.LevelSelect);
        run.Press("A");
        Assert.Equal(State.Questions, run.Game.GameState);
        Assert.Equal(1, run.Game.CurrentLevel);
    }

    [Fact]
    public void TrialGate_StartsLevelsZeroOneAndThree_AndLocksLevelTwo()
    {
        using var run = new GameRun();
        run.Enter(State.LevelSelect);
        // Trial mode is on and nobody is signed in, so levels 0, 1 and 3 start while level 2 is
        // refused.
        run.Press("A");
        Assert.Equal(State.Questions, run.Game.GameState);
        Assert.Equal(0, run.Game.CurrentLevel);

        run.Enter(State.LevelSelect);
        run.Press("Right");
        run.Press("A");
        Assert.Equal(State.Questions, run.Game.GameState);
        Assert.Equal(1, run.Game.CurrentLevel);

        run.Enter(State.LevelSelect);
        run.Press("Right");
        run.Press("A");
        // A on level 2 is refused in trial mode, so Level select stays current.
        Assert.Equal(State.LevelSelect, run.Game.GameState);
        // B first closes the sign-in message, so the screen stays.
        run.Press("B");
        Assert.Equal(State.LevelSelect, run.Game.GameState);

        // After the message closes the selection is still on level 2, so one Right reaches level
        // 3.
        run.Press("Right");
        run.Press("A");
        Assert.Equal(State.Questions, run.Game.GameState);
        Assert.Equal(3, run.Game.CurrentLevel);
        // The pad that started the level becomes the player, and GameFull stays false during the
        // trial.
        Assert.Equal(PlayerIndex.One, run.Game.PlayerIndex);
        Assert.False(run.Game.GameFull);
    }

    [Fact]
    public void Questions_ALevelPlayedToTheEnd_StoresTheScore()
    {
        using var run = new GameRun();
        run.Enter(State.LevelSelect);
        run.Press("A");
        // X on level 0 answers 12, 8 and 0 points, in whatever order the questions come.
        run.Answer("X");
        run.Answer("X");
        // After two answers the level is not over; the third ends it and opens Complete.
        Assert.Equal(State.Questions, run.Game.GameState);
        run.Answer("X");
        Assert.Equal(State.Complete, run.Game.GameState);
        // (12 + 8 + 0) / 36 = 20/36, where 36 is level 0's TotalPoints. The comparison uses four
        // decimal places.
        Assert.Equal(20f / 36f, run.Game.LastScore, 4);
    }

    [Fact]
    public void Complete_A_GoesBackToLevelSelect()
    {
        using var run = new GameRun();
        run.Enter(State.Complete);
        // Enter has run enough frames for Complete to see A up, so this press counts as fresh.
        run.Press("A");
        Assert.Equal(State.LevelSelect, run.Game.GameState);
    }
}
