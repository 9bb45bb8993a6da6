using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace TriviaGame
{
    /// <summary>
    /// The player's avatar and its animation. Nothing draws it.
    /// </summary>
    public class AvatarManager
    {
        TrivGame game;
        AvatarDescription avatarDescription;
        AvatarAnimation avatarAnimation;

        public float EffectAlpha;
        public SpriteBatch spriteBatch;

        public AvatarManager(TrivGame game)
        {
            this.game = game;
        }

        public AvatarBodyType BodyType
        {
            get { return avatarDescription.BodyType; }
        }

        /// <summary>
        /// Takes the signed-in gamer's avatar on the player's pad, else a random one, standing.
        /// </summary>
        public void Initialize()
        {
            SignedInGamer gamer = Gamer.SignedInGamers[game.PlayerIndex];
            avatarDescription = gamer != null ? gamer.Avatar : AvatarDescription.CreateRandom();
            SetAnimation(AvatarAnimationPreset.Stand);
        }

        public void SetAnimation(AvatarAnimationPreset preset)
        {
            avatarAnimation = new AvatarAnimation(preset);
        }

        public void Update(GameTime gameTime)
        {
            avatarAnimation.Update(gameTime.ElapsedGameTime, true);
        }
    }
}
