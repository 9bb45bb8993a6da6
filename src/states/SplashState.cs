/*
 * Title screen with Start and Back hints. Each connected pad is polled in turn. A fresh press of A
 * or Start plays a sound and opens Level select at once. B is only remembered when pressed, and it
 * opens the Intro once that pad shows A, Start and B all up. One buttonDown flag is shared by all
 * three buttons, so a pad holding any of them must let go of everything before another press
 * counts.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TriviaGame.states
{
    /// <summary>
    /// Title screen between the Intro and Level select.
    /// </summary>
    public class SplashState : GameStateComponent
    {
        Texture2D backgroundTx, aTx, bTx;
        SpriteFont font;
        Rectangle backgroundRct;

        /// <summary>
        /// Per-player "button already held" flags, as in Level select.
        /// </summary>
        bool[] buttonDown = new bool[] { true, true, true, true };
        /// <summary>
        /// Set when B goes down fresh on that pad and cleared only by Reset. It triggers the Intro
        /// on the first later poll where the pad has none of A, Start or B down.
        /// </summary>
        bool[] bPressed = new bool[4];

        public SplashState(TrivGame game, SpriteBatch spriteBatch)
            : base(game, spriteBatch)
        {
            backgroundTx = Game.Content.Load<Texture2D>("textures/background");
            aTx = Game.Content.Load<Texture2D>("textures/buttons/buttonOn_A");
            bTx = Game.Content.Load<Texture2D>("textures/buttons/buttonOn_B");
            font = Game.Content.Load<SpriteFont>("fonts/SubtitleSmall");
            backgroundRct = new Rectangle(0, 0, Game.Resolution.X, Game.Resolution.Y);
        }

        public override void Update(GameTime gameTime)
        {
            for (PlayerIndex p = PlayerIndex.One; p <= PlayerIndex.Four; p++)
            {
                GamePadState gamePadState = GamePad.GetState(p);
                if (gamePadState.IsConnected)
                {
                    if (gamePadState.IsButtonDown(Buttons.A) || gamePadState.IsButtonDown(Buttons.Start))
                    {
                        // A press held from before entry, or one rolled into from B, is ignored
                        // until the pad is seen with all three buttons up.
                        if (!buttonDown[(int)p])
                        {
                            Game.PlaySound("button-press");
                            Game.GameState = TrivGame.GameStateEnum.LevelSelect;
                            return;
                        }
                        buttonDown[(int)p] = true;
                    }
                    else if (gamePadState.IsButtonDown(Buttons.B))
                    {
                        // A B that was already down, or that follows A or Start without a full
                        // release, is not recorded.
                        if (!buttonDown[(int)p])
                            bPressed[(int)p] = true;
                        buttonDown[(int)p] = true;
                    }
                    else
                    {
                        // Clearing the flag only when all three buttons are up is what makes the
                        // next press count as fresh.
                        buttonDown[(int)p] = false;
                        // B acts when it is let go, so the Intro, which quits on B, does not
                        // find it still held.
                        if (bPressed[(int)p])
                        {
                            // Returning here leaves later pads unpolled for this update, as does
                            // the A branch.
                            Game.GameState = TrivGame.GameStateEnum.Intro;
                            return;
                        }
                    }
                }
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch.Draw(backgroundTx, backgroundRct, Color.White);
            SpriteBatch.Draw(aTx, new Rectangle(Game.Resolution.X - 355, Game.Resolution.Y - 105, aTx.Width / 2, aTx.Height / 2), Color.White);
            // The B hint sits at the left of the bottom row, mirroring the A hint at the right.
            SpriteBatch.Draw(bTx, new Rectangle(310, Game.Resolution.Y - 105, bTx.Width / 2, bTx.Height / 2), Color.White);
            SpriteBatch.DrawString(font, "Start", new Vector2(Game.Resolution.X - 300, Game.Resolution.Y - 100), Color.DarkGreen);
            SpriteBatch.DrawString(font, "Back", new Vector2(250, Game.Resolution.Y - 100), Color.DarkRed);
            base.Draw(gameTime);
        }

        /// <summary>
        /// Buttons start as held, so the press that opened the screen is not reused.
        /// </summary>
        public override void Reset()
        {
            for (int b = 0; b < 4; b++)
            {
                buttonDown[b] = true;
                // Clearing bPressed stops a B pressed on an earlier visit, before A or Start left
                // the screen, from sending the next visit straight back to the Intro.
                bPressed[b] = false;
            }
        }
    }
}
