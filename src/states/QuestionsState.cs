/*
 * Runs one trivia level as a game state: it shuffles the level's question order, reveals each
 * question one character at a time and lets the player pick an answer with the X, Y or A gamepad
 * button. Update drives the timers for the typing, the fades and the button flashing, and reads
 * input only once the text has fully faded in. Draw renders the frame from that same state.
 * SelectAnswer adds the chosen answer's points and plays feedback, then either advances to the
 * next shuffled question or finishes the level. Reset must run before the first Update or Draw,
 * because it builds QuestionShuffleIndexes, which both of them index.
 */
using System;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using TriviaData;

namespace TriviaGame.states
{
    public class QuestionsState : GameStateComponent
    {
        /// <summary>
        /// Full pixel length of the progress bar's middle strip when the level is 100% complete.
        /// </summary>
        private const int MAX_BAR_LENGTH = 563;

        /// <summary>
        /// Position within QuestionShuffleIndexes, not a question number; the level's question is
        /// found through the shuffle array.
        /// </summary>
        private int cq;
        private int CurrentQuestion {
            get { return cq; }
            // Clamps to the level's valid range, so an increment past the last question stays on
            // the last one.
            set
            {
                if (value < 0)
                    value = 0;

                if (value >= CurrentLevel.QuestionCount)
                    value = CurrentLevel.QuestionCount - 1;

                cq = value;
            }
        }

        private TriviaLevelData CurrentLevel {
            get { return Game.GameLevelData[Game.CurrentLevel]; }
        }

        private int cp;
        private int CurrentPoints
        {
            get { return cp; }
            // Floors the score at zero, so an answer with negative points never drives the total
            // below 0.
            set
            {
                if (value < 0)
                    value = 0;

                cp = value;
            }
        }

        /// <summary>
        /// Shuffled order of question indexes; slot 0 is always question 0 and the remaining slots
        /// hold a permutation of the other indexes.
        /// </summary>
        int[] QuestionShuffleIndexes;
        Random random;
        int randomIndex;

        /// <summary>
        /// Seconds between revealed characters of the question text.
        /// </summary>
        float newCharTime = 0.05f;
        float newCharTimer = 0;
        int characters = 0;
        string fullQuestion = string.Empty;
        string fragmQuestion = string.Empty;

        bool questionChanged = true;
        AvatarManager avatarManager;

        /// <summary>
        /// Fade-in level for the question, answers and image; it is reset to 0 after each answer so
        /// the next question fades in.
        /// </summary>
        float textAlpha;
        /// <summary>
        /// Only ever set to true in this class, so after the first full fade the title, frame and
        /// score stop fading with each question.
        /// </summary>
        bool titleLoaded = false;

        public QuestionsState(TrivGame game, SpriteBatch spriteBatch)
            : base(game, spriteBatch)
        {
            avatarManager = new AvatarManager(Game);

            avatarManager.EffectAlpha = 1f;
            avatarManager.spriteBatch = spriteBatch;

            textAlpha = 0;
            lastPoints = 0;
            floatingNumberAlpha = 0f;
        }

        /// <summary>
        /// Index of the answer button that is currently pulsing; it cycles 0, 1, 2.
        /// </summary>
        int currentFlashing = 0;
        float flashingAlpha = 1f;

        float floatingNumberAlpha = 0f;

        void DrawAnswers()
        {
            // The answer boxes split two thirds of the screen width into three, less a margin; for
            // example, a width of 1280 gives 1280/3=426, 426*2=852, 852/3=284 and 284-40=244
            // pixels.
            int width = Game.Resolution.X / 3 * 2 / 3 - 40;
            int height = Game.Resolution.Y / 3 - 100;

            int glowW = 88;
            int glowH = 88;

            // Button letters in answer order; they match the mapping in Update, where X picks
            // answer 0, Y picks answer 1 and A picks answer 2.
            char[] letters = new char[] { 'X', 'Y', 'A' };

            for (int i = 0; i < CurrentLevel.Questions[QuestionShuffleIndexes[CurrentQuestion]].PossibleAnswers.Length; i++)
            {
                StringBuilder wrappedText = TextWrap.WrapText(CurrentLevel.Questions[QuestionShuffleIndexes[CurrentQuestion]].PossibleAnswers[i].AnswerText, width - 10, Game.Content.Load<SpriteFont>("fonts\\Answers"));

                Rectangle r = new Rectangle(
                    395 + (width + 15) * i,
                    Game.Resolution.Y - (200 + height),
                    width,
                    height
                );

                // The glow rectangles use their own spacing, 88+30+84=202 pixels per answer,
                // starting at x=445.
                Rectangle rGlow = new Rectangle(
                    445 + (glowW + 30) * i + 84 * i,
                    Game.Resolution.Y - (210 + glowH),
                    glowW,
                    glowH
                    );

                // Only the button that is currently flashing is drawn with the pulsing alpha; the
                // others stay fully opaque.
                SpriteBatch.Draw(
                    Game.Content.Load<Texture2D>("textures\\button_" + letters[i].ToString().ToLower()),
                    r,
                    currentFlashing == i ? Color.White * flashingAlpha : Color.White
                );

                SpriteBatch.Draw(
                    Game.Content.Load<Texture2D>("textures\\buttons\\buttonGlow_" + letters[i].ToString().ToUpper()),
                    rGlow,
                    currentFlashing == i ? Color.White*flashingAlpha : Color.White
                );

                SpriteBatch.Draw(Game.Content.Load<Texture2D>("textures\\buttons\\buttonOn_" + letters[i].ToString().ToUpper()), rGlow, Color.White);

                SpriteBatch.DrawString(
                    Game.Content.Load<SpriteFont>("fonts\\Answers"),
                    wrappedText,
                    new Vector2(r.X + 10, r.Y + 10),
                    Color.White * textAlpha
                );
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Frame elements follow textAlpha only until titleLoaded is set, and after that they
            // are drawn at full opacity.
            SpriteBatch.Draw(Game.Content.Load<Texture2D>("textures\\levels_title_bg"), new Rectangle(25, 25, Game.Resolution.X - 50, 150), titleLoaded ? Color.White : Color.White * textAlpha);
            SpriteBatch.Draw(Game.Content.Load<Texture2D>("textures\\quiz_bottom"), new Rectangle(25, Game.Resolution.Y - 175, Game.Resolution.X - 50, 150), titleLoaded ? Color.White :Color.White*textAlpha);

            DrawProgressBar();

            SpriteBatch.Draw(Game.Content.Load<Texture2D>("textures\\icon"), new Rectangle(35, 35, 115, 115), titleLoaded ? Color.White : Color.White * textAlpha);

            SpriteBatch.Draw(Game.Content.Load<Texture2D>("textures\\question_image_bg"), new Rectangle(385, 185, Game.Resolution.X-415, 400), titleLoaded ? Color.White : Color.White * textAlpha);
            SpriteBatch.Draw(Game.Content.Load<Texture2D>("textures\\shadow"), new Rectangle(65, Game.Resolution.Y - 130, 100, 85), titleLoaded ? Color.White : Color.White * textAlpha);
            // Question images are numbered from 1 for both level and question, so the level index
            // and the shuffled question index each get 1 added.
            SpriteBatch.Draw(Game.Content.Load<Texture2D>("textures\\question_images\\level" + (Game.CurrentLevel+1).ToString() + "_question" + (1 + QuestionShuffleIndexes[CurrentQuestion])), new Rectangle(27, 185, 350, 400), Color.White * textAlpha);
            SpriteBatch.Draw(Game.Content.Load<Texture2D>("textures\\graphics\\mask"),new Rectangle(27, 185, 350, 400), Color.White * textAlpha);
            // Each title string is drawn twice: a black copy offset by 4 pixels acts as a drop
            // shadow under the white copy.
            SpriteBatch.DrawString(Game.Content.Load<SpriteFont>("fonts\\Title"), Game.GameLevelData[Game.CurrentLevel].LongTitle, new Vector2(169, 54), titleLoaded ? Color.Black : Color.Black * textAlpha);
            SpriteBatch.DrawString(Game.Content.Load<SpriteFont>("fonts\\Title"), Game.GameLevelData[Game.CurrentLevel].LongTitle, new Vector2(165, 50), titleLoaded ? Color.White :Color.White*textAlpha);

            SpriteBatch.DrawString(Game.Content.Load<SpriteFont>("fonts\\Subtitle"), Game.GameLevelData[Game.CurrentLevel].SubTitle, new Vector2(169, 104), titleLoaded ? Color.Black : Color.Black*textAlpha);
            SpriteBatch.DrawString(Game.Content.Load<SpriteFont>("fonts\\Subtitle"), Game.GameLevelData[Game.CurrentLevel].SubTitle, new Vector2(165, 100), titleLoaded ? Color.White :Color.White*textAlpha);

            // Only the revealed fragment is wrapped and drawn, which produces the typewriter
            // effect driven by Update.
            StringBuilder wrappedText = TextWrap.WrapText(fragmQuestion, 600, Game.Content.Load<SpriteFont>("fonts\\Subtitle"));

            SpriteBatch.DrawString(
                Game.Content.Load<SpriteFont>("fonts\\Subtitle"),
                 wrappedText,
                 new Vector2(395, 225),
                 Color.White * textAlpha
                );

            SpriteBatch.DrawString(Game.Content.Load<SpriteFont>("fonts\\Subtitle"), CurrentPoints + " " + Game.GameStrings["PointsCaption"], new Vector2(829, 649), titleLoaded ? Color.Black : Color.Black * textAlpha);
            SpriteBatch.DrawString(Game.Content.Load<SpriteFont>("fonts\\Subtitle"), CurrentPoints + " " + Game.GameStrings["PointsCaption"], new Vector2(825, 645), titleLoaded ? Color.White:Color.White*textAlpha);

            DrawAnswers();
            DrawFloatingNumber();

            //draw the components too
            base.Draw(gameTime);
        }

        private void DrawQuestionOrder()
        {
            int x = 200;
            for (int i = 0; i < QuestionShuffleIndexes.Length; i++)
            {
                SpriteBatch.DrawString(Game.Content.Load<SpriteFont>("fonts\\Subtitle"), QuestionShuffleIndexes[i].ToString(),
                    new Vector2(x, 30), Color.White);
                x += 50;
            }
        }

        int floatingNumberY = 0;
        int lastPoints;

        private void DrawFloatingNumber()
        {
            if (floatingNumberAlpha > 0 && lastPoints != 0)
            {
                // The format "+0;-0" gives positive values a plus sign and negative values a minus
                // sign; zero is not drawn because of the lastPoints check.
                SpriteBatch.DrawString(Game.Content.Load<SpriteFont>("fonts\\Subtitle"), lastPoints.ToString("+0;-0"), new Vector2(805, floatingNumberY),
                    Color.White * floatingNumberAlpha);
            }
        }

        private void DrawProgressBar()
        {
            //cantos
            Texture2D progBarCurve = Game.Content.Load<Texture2D>("textures\\progress_bar_corner");
            SpriteBatch.Draw(progBarCurve, new Rectangle(405, 610, 10, 108), Color.White);

            //linha do meio
            int barLength = (int)(MAX_BAR_LENGTH * PercentageComplete);

            SpriteBatch.Draw(Game.Content.Load<Texture2D>("textures\\progress_bar1px"), new Rectangle(415, 609, barLength, 110), Color.White);

            // The right corner is mirrored and placed at 978-(563-barLength), which is
            // 415+barLength, so it always sits at the end of the middle strip.
            SpriteBatch.Draw(progBarCurve, new Rectangle(978 - (MAX_BAR_LENGTH - barLength), 610, 10, 108), null, Color.White, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
        }

        private void CompleteLevel()
        {
            // Stores the score as a fraction of the level's total points before switching to the
            // Complete state.
            Game.LastScore = CurrentPoints / (float)CurrentLevel.TotalPoints;
            Game.GameState = TrivGame.GameStateEnum.Complete;
        }

        private float PercentageComplete {
            // Uses the position before the current answer, so the bar never reaches full while a
            // question is on screen.
            get { return (float)CurrentQuestion / CurrentLevel.QuestionCount; }
        }

        private void SelectAnswer(int index)
        {
            // Ignores a button whose answer does not exist for this question, for example A on a
            // question with only two answers.
            if (CurrentLevel.Questions[QuestionShuffleIndexes[CurrentQuestion]].PossibleAnswers.Length <= index)
                return;

            int points = CurrentLevel.Questions[QuestionShuffleIndexes[CurrentQuestion]].PossibleAnswers[index].Points;

            lastPoints = points;
            // Starts the floating number at the score text's height; Update then moves it upward
            // and fades it out.
            floatingNumberY = 645;
            floatingNumberAlpha = 1f;

            // A sound is looked up from the points value; if that call throws, the 4-point sound
            // is played instead.
            try
            {
                Game.PlaySound("plus" + points + "points");
            }
            catch
            {
                Game.PlaySound("plus4points");
            }

            bool isMale = avatarManager.BodyType == AvatarBodyType.Male;

            // Only the values 0, 4, 8 and 12 change the avatar's animation; any other points value
            // leaves the current animation playing.
            switch (points)
            {
                case 0:
                    if (isMale)
                    {
                        avatarManager.SetAnimation(AvatarAnimationPreset.MaleAngry);
                    }
                    else
                    {
                        avatarManager.SetAnimation(AvatarAnimationPreset.FemaleAngry);
                    }
                    break;
                case 4:
                    if (isMale)
                    {
                        avatarManager.SetAnimation(AvatarAnimationPreset.MaleConfused);
                    }
                    else
                    {
                        avatarManager.SetAnimation(AvatarAnimationPreset.FemaleConfused);
                    }
                    break;
                case 8:
                    avatarManager.SetAnimation(AvatarAnimationPreset.Clap);
                    break;
                case 12:
                    avatarManager.SetAnimation(AvatarAnimationPreset.Celebrate);
                    break;
            }

            CurrentPoints += points;

            // On the last question the level ends without advancing, so CurrentQuestion stays in
            // range.
            if (CurrentQuestion == CurrentLevel.QuestionCount - 1)
            {
                CompleteLevel();
            }
            else
                CurrentQuestion += 1;

            textAlpha = 0f;
        }

        public override void Reset()
        {
            avatarManager.Initialize();

            CurrentPoints = 0;
            // Zeroing randomIndex makes the first NotDuplicate check fail against the zero-filled
            // slots, which forces a fresh random draw instead of reusing a leftover value.
            randomIndex = 0;

            Shuffle();
            // Slot 0 always holds 0, so this starts at the first position.
            CurrentQuestion = QuestionShuffleIndexes[0];

            textAlpha = 0;

            // Treating every button as already held means a button that is still down from the
            // previous screen cannot pick an answer until it is released.
            yDown = xDown = aDown = true;

            floatingNumberAlpha = 0;
            lastPoints = 0;
        }

        private void Shuffle()
        {
            QuestionShuffleIndexes = new int[CurrentLevel.QuestionCount];

            random = new Random();

            QuestionShuffleIndexes[0] = 0; //primeiro indice sempre 0 (Sorteado no inicio)

            WriteList();
        }

        private void WriteList()
        {
            // Unfilled slots are still 0, so index 0 counts as a duplicate and is never drawn
            // again; for example, with 3 questions [0,0,0] can become [0,2,0] and then [0,2,1].
            for (int i = 1; i < CurrentLevel.QuestionCount; i++)
            {
                // Redraws until the value is absent from slots 1 onward; the last slot may take
                // many draws because only one value remains.
                while (!NotDuplicate())
                {
                    Randomize();
                }

                QuestionShuffleIndexes[i] = randomIndex;
            }
        }

        private void Randomize()
        {
            randomIndex = random.Next(CurrentLevel.QuestionCount);
        }

        private bool NotDuplicate()
        {
            bool nd = true;

            // Slot 0 is skipped; the zeros in the unfilled slots are what exclude 0.
            for (int i = 1; i < CurrentLevel.QuestionCount; i++)
            {
                if (QuestionShuffleIndexes[i] == randomIndex)
                    nd = false;
            }

            return nd;
        }

        bool flashFadeDown = true;

        bool xDown = true;
        bool yDown = true;
        bool aDown = true;

        public override void Update(GameTime gameTime)
        {
            //reset variables for new question
            if (questionChanged)
            {
                // Runs once per question change to load the next shuffled question's text and
                // restart the reveal.
                fullQuestion = CurrentLevel.Questions[QuestionShuffleIndexes[CurrentQuestion]].QuestionText;
                fragmQuestion = string.Empty;
                characters = 0;
                questionChanged = false;
            }

            if (characters < fullQuestion.Length && fullQuestion != null)
            {
                newCharTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;

                // At most one character is added per frame, so at 60 frames per second the reveal
                // is limited by the frame rate as well as by newCharTime.
                if (newCharTimer > newCharTime)
                {
                    fragmQuestion += fullQuestion[characters];
                    characters += 1;

                    newCharTimer = 0;
                }
            }

            if (floatingNumberAlpha > 0)
            {
                // Fades at 0.8 per second, so the number stays visible for about 1.25 seconds,
                // while it rises 2 pixels per frame.
                floatingNumberAlpha -= 0.8f * (float)gameTime.ElapsedGameTime.TotalSeconds;
                floatingNumberY -= 2;
            }

            // Alpha falls at 1 per second to 0.3, then rises; once it passes 1 the pulse moves to
            // the next button.
            if (flashingAlpha > 1f)
            {
                flashFadeDown = true;
                if (currentFlashing < 2)
                    currentFlashing += 1;
                else
                    currentFlashing = 0;
            }
            else if (flashingAlpha <= 0.3f)
                flashFadeDown = false;

            if (flashFadeDown)
                flashingAlpha -= 1f * (float)gameTime.ElapsedGameTime.TotalSeconds;
            else
                flashingAlpha += 1f * (float)gameTime.ElapsedGameTime.TotalSeconds;

            //fade titulo
            if (textAlpha < 1f)
            {
                // Input is accepted only after this fade reaches 1, which takes about 1.25 seconds
                // after each answer.
                textAlpha += 0.8f * (float)gameTime.ElapsedGameTime.TotalSeconds;
            }
            else
            {
                titleLoaded = true;
                //check buttons
                var state = GamePad.GetState(Game.PlayerIndex);

                if (state.IsConnected)
                {
                    if (state.IsButtonDown(Buttons.X))
                    {
                        // The flag makes a selection happen only on the press that sets it, not on
                        // every frame while the button is held.
                        if (!xDown)
                        {
                            SelectAnswer(0);
                            // Clearing the other flags lets a different button be pressed straight
                            // away while this one is still held, since the else-if chain checks X
                            // first.
                            yDown = aDown = false;
                            // Makes the next Update load the new question's text.
                            questionChanged = true;
                        }

                        xDown = true;
                    }
                    else if (state.IsButtonDown(Buttons.Y))
                    {
                        if (!yDown)
                        {
                            SelectAnswer(1);
                            xDown = aDown = false;
                            questionChanged = true;
                        }

                        yDown = true;
                    }
                    else if (state.IsButtonDown(Buttons.A))
                    {
                        if (!aDown)
                        {
                            SelectAnswer(2);
                            yDown = xDown = false;
                            questionChanged = true;
                        }

                        aDown = true;
                    }
                    else
                    {
                        // Releasing every button clears all flags, so the next press of any button
                        // counts.
                        aDown = yDown = xDown = false;
                    }       
                }
            }

            avatarManager.Update(gameTime);

            base.Update(gameTime);
        }
    }
}
