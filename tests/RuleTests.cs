/*
 * Checks play rules with small hand-built levels, driven through GameRun: the order questions come
 * in, the score floor and its fraction, the trial gate and GameFull, both ends of Level select,
 * text wrapping, sound loading, and buttons held across screens. Level builds a level from arrays
 * of answer points. Play puts that level in slot 0 and enters Questions.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using TriviaData;
using TriviaGame;
using Xunit;
using State = TriviaGame.TrivGame.GameStateEnum;

/// <summary>
/// The rules that play rests on.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// A level whose question n has answers worth the given points.
    /// </summary>
    static TriviaLevelData Level(params int[][] points)
    {
        // All titles and question texts are the same. Each answer's text is its points, so {2, 2,
        // 2} gives three answers reading "2 points", each worth 2.
        return new TriviaLevelData
        {
            Title = "Test",
            SubTitle = "Test",
            LongTitle = "Test",
            Questions = points.Select(question => new TriviaQuestionData
            {
                QuestionText = "Which?",
                PossibleAnswers = question.Select(p => new TriviaAnswerData { AnswerText = p + " points", Points = p }).ToArray()
            }).ToList()
        };
    }

    static void Play(GameRun run, TriviaLevelData level)
    {
        // Level 0 is replaced before the Questions screen is entered, and it is reset on entry.
        run.Game.GameLevelData[0] = level;
        run.Game.CurrentLevel = 0;
        run.Enter(State.Questions);
    }

    [Fact]
    public void QuestionOrder_IsAPermutation_WithQuestionZeroFirst()
    {
        using var run = new GameRun();
        // Question 0 has one answer, so Y does nothing there; the others score 2 and 4.
        Play(run, Level(new[] { 1 }, new[] { 2, 2, 2 }, new[] { 4, 4, 4 }));
        run.Answer("Y");
        run.Answer("X");
        run.Answer("X");
        Assert.Equal(State.Questions, run.Game.GameState);
        run.Answer("X");
        Assert.Equal(State.Complete, run.Game.GameState);
        // TotalPoints is 1 + 2 + 4 = 7, and each X scores that question's only value, so the
        // result is exactly 1.
        Assert.Equal(1f, run.Game.LastScore);
    }

    [Fact]
    public void Score_NeverGoesBelowZero_AndIsStoredAsAFractionOfTotalPoints()
    {
        using var run = new GameRun();
        Play(run, Level(new[] { -12, 12 }, new[] { 8, 12 }, new[] { 8, 12 }));
        run.Answer("X");
        run.Answer("Y");
        run.Answer("Y");
        Assert.Equal(State.Complete, run.Game.GameState);
        // Question 0 comes first and X takes its -12, so the score stays at 0 instead of going
        // negative. Two Y answers then add 12 each, giving 24 of TotalPoints 36.
        Assert.Equal(24f / 36f, run.Game.LastScore, 4);
    }

    [Fact]
    public void TrialGate_OpensLevelTwo_OnceASignedInGamerEndsTheTrial_AndGameFullLatches()
    {
        using var run = new GameRun();
        try
        {
            // Sign-in and trial mode are static, so the finally block restores trial mode with
            // nobody signed in before later tests run.
            Gamer.SignedInGamers.SignIn(PlayerIndex.One);
            Guide.IsTrialMode = false;
            run.Enter(State.LevelSelect);
            run.Press("Right");
            // Two Rights from level 0 reach level 2, which now starts.
            run.Press("Right");
            run.Press("A");
            Assert.Equal(State.Questions, run.Game.GameState);
            Assert.Equal(2, run.Game.CurrentLevel);
            Assert.True(run.Game.GameFull);
        }
        finally
        {
            Guide.IsTrialMode = true;
            Gamer.SignedInGamers.SignOutAll();
        }
        run.Enter(State.LevelSelect);
        // The selection starts from the level last played, 2, so two Rights reach level 4.
        run.Press("Right");
        run.Press("Right");
        run.Press("A");
        Assert.Equal(4, run.Game.CurrentLevel);
        // GameFull stays true even after trial mode is turned back on.
        Assert.True(run.Game.GameFull);
    }

    [Fact]
    public void LevelSelect_StaysPut_AtBothEnds()
    {
        using var run = new GameRun();
        run.Enter(State.LevelSelect);
        // Left on level 0 keeps the selection at level 0.
        run.Press("Left");
        run.Press("A");
        Assert.Equal(State.Questions, run.Game.GameState);
        Assert.Equal(0, run.Game.CurrentLevel);

        // Past the last level (4) and one back gives level 3, which the trial can start.
        run.Enter(State.LevelSelect);
        // Count + 1 presses of Right go past the end, and the selection stops at index Count - 1.
        for (int n = 0; n <= run.Game.GameLevelData.Count; n++)
            run.Press("Right");
        run.Press("Left");
        run.Press("A");
        Assert.Equal(State.Questions, run.Game.GameState);
        Assert.Equal(run.Game.GameLevelData.Count - 2, run.Game.CurrentLevel);
    }

    [Fact]
    public void TextWrap_KeepsEveryLineWithinTheWidth_AndLosesNoWord()
    {
        using var run = new GameRun();
        SpriteFont font = run.Game.Content.Load<SpriteFont>("fonts\\Answers");
        string text = "Mount Everest stands on the border of Nepal and which other country of Asia?";

        // A width of 150 is narrow enough to force the sentence onto more than two lines.
        string[] lines = TextWrap.WrapText(text, 150, font).ToString().Split('\n');

        Assert.True(lines.Length > 2);
        // Each line is measured in the same font. The line itself is passed as the message, so a
        // failure names the line that overflowed.
        Assert.All(lines, line => Assert.True(font.MeasureString(line).X <= 150, line));
        // Splitting the lines back into words gives the input words in order, so no word is
        // dropped, split or reordered.
        Assert.Equal(text.Split(' '), lines.SelectMany(line => line.Split(' ')));
    }

    [Fact]
    public void PlaySound_ThrowsForASoundThatDoesNotExist()
    {
        using var run = new GameRun();
        // plus12points loads. plus0points has no content, and the loader's ContentLoadException
        // comes straight out of PlaySound.
        run.Game.PlaySound("plus12points");
        Assert.Throws<ContentLoadException>(() => run.Game.PlaySound("plus0points"));
    }

    [Fact]
    public void HeldButtons_FromTheScreenBefore_DoNothingUntilReleased()
    {
        using var run = new GameRun();
        // A is held through two screen entries, and neither the Splash nor Complete reacts,
        // because each starts with every pad's buttons marked as held.
        VirtualGamePad.Press("A");
        run.Enter(State.Splash);
        Assert.Equal(State.Splash, run.Game.GameState);
        run.Enter(State.Complete);
        Assert.Equal(State.Complete, run.Game.GameState);
        VirtualGamePad.Release("A");
        // One update with A up clears Complete's flag, so the next press returns to Level select.
        run.Frames(1);
        run.Press("A");
        Assert.Equal(State.LevelSelect, run.Game.GameState);
    }
}
