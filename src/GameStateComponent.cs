using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TriviaGame
{
    /// <summary>
    /// Base of the screens. TrivGame updates and draws only the current one, between its
    /// SpriteBatch Begin and End, and calls Reset each time the screen is entered.
    /// </summary>
    public class GameStateComponent : DrawableGameComponent
    {
        public SpriteBatch SpriteBatch { get; private set; }

        public new TrivGame Game
        {
            get { return (TrivGame)base.Game; }
        }

        public GameStateComponent(TrivGame game, SpriteBatch spriteBatch)
            : base(game)
        {
            SpriteBatch = spriteBatch;
        }

        public virtual void Reset()
        {
        }
    }
}
