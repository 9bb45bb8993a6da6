/*
 * Shows the finished level's title and the last score as a rounded percentage, and returns to
 * Level select on a fresh press of A on any connected pad. Reset runs when the screen is entered
 * and marks every pad's A as held. Update therefore acts only after it has seen A up on that pad,
 * so an A still held from the previous screen does nothing.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TriviaGame.states
{
    /// <summary>
    /// Shows the finished level's score; A goes back to Level select.
    /// </summary>
    public class CompleteState : GameStateComponent
    {
        Texture2D backgroundTx, aTx;
        SpriteFont titleFont, font;
        Rectangle backgroundRct;

        /// <summary>
        /// One flag per pad, indexed by PlayerIndex 0 to 3, recording whether A was down at the
        /// last poll. It starts true so that a press carried over from before the screen opened is
        /// ignored.
        /// </summary>
        bool[] aDown = new bool[] { true, true, true, true };

        public CompleteState(TrivGame game, SpriteBatch spriteBatch)
            : base(game, spriteBatch)
        {
            backgroundTx = Game.Content.Load<Texture2D>("textures/background");
            aTx = Game.Content.Load<Texture2D>("textures/buttons/buttonOn_A");
            titleFont = Game.Content.Load<SpriteFont>("fonts/Title");
            font = Game.Content.Load<SpriteFont>("fonts/SubtitleSmall");
            // The background is stretched over the full game resolution.
            backgroundRct = new Rectangle(0, 0, Game.Resolution.X, Game.Resolution.Y);
        }

        public override void Update(GameTime gameTime)
        {
            for (PlayerIndex p = PlayerIndex.One; p <= PlayerIndex.Four; p++)
            {
                GamePadState gamePadState = GamePad.GetState(p);
                if (gamePadState.IsConnected)
                {
                    if (gamePadState.IsButtonDown(Buttons.A))
                    {
                        // Only the change from up to down counts, so holding A does not trigger
                        // the switch again.
                        if (!aDown[(int)p])
                        {
                            Game.GameState = TrivGame.GameStateEnum.LevelSelect;
                            // Returning here skips storing the flag and skips base.Update. Reset
                            // sets every flag back to held on the next entry.
                            return;
                        }
                    }
                    // Flags are stored only for connected pads; a pad that disconnects keeps its
                    // last value.
                    aDown[(int)p] = gamePadState.IsButtonDown(Buttons.A);
                }
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            string title = Game.GameLevelData[Game.CurrentLevel].Title;
            // LastScore is a fraction. For example, 20/36 ≈ 0.5556 becomes 55.56, which rounds to
            // 56%.
            string score = (int)Math.Round(Game.LastScore * 100) + "%";

            SpriteBatch.Draw(backgroundTx, backgroundRct, Color.White);
            // The title and the score are centred horizontally by measuring each string in the
            // title font, at y 200 and y 320.
            SpriteBatch.DrawString(titleFont, title, new Vector2((Game.Resolution.X - titleFont.MeasureString(title).X) / 2, 200), Color.White);
            SpriteBatch.DrawString(titleFont, score, new Vector2((Game.Resolution.X - titleFont.MeasureString(score).X) / 2, 320), Color.Lime);
            // The A icon is drawn at half its texture size near the bottom-right corner, just left
            // of the Continue label.
            SpriteBatch.Draw(aTx, new Rectangle(Game.Resolution.X - 355, Game.Resolution.Y - 105, aTx.Width / 2, aTx.Height / 2), Color.White);
            SpriteBatch.DrawString(font, "Continue", new Vector2(Game.Resolution.X - 300, Game.Resolution.Y - 100), Color.DarkGreen);
            base.Draw(gameTime);
        }

        public override void Reset()
        {
            for (int b = 0; b < 4; b++)
                aDown[b] = true;
        }
    }
}
