// Stand-in for Xbox LIVE avatars: a description with a body type and an animation clock. The
// avatar renderer is not rebuilt, so nothing here draws.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum AvatarBodyType { Female, Male }

    public enum AvatarAnimationPreset { Stand, MaleAngry, FemaleAngry, MaleConfused, FemaleConfused, Clap, Celebrate }

    public class AvatarDescription
    {
        static readonly Random random = new Random();

        public AvatarBodyType BodyType { get; private set; }

        public static AvatarDescription CreateRandom()
        {
            return new AvatarDescription { BodyType = (AvatarBodyType)random.Next(2) };
        }
    }

    public class AvatarAnimation
    {
        public AvatarAnimationPreset Preset { get; private set; }
        public TimeSpan Length { get; } = TimeSpan.FromSeconds(2);
        public TimeSpan CurrentPosition { get; private set; }

        public AvatarAnimation(AvatarAnimationPreset preset)
        {
            Preset = preset;
        }

        public void Update(TimeSpan elapsedAnimationTime, bool loop)
        {
            CurrentPosition += elapsedAnimationTime;
            if (CurrentPosition >= Length)
                CurrentPosition = loop ? TimeSpan.FromTicks(CurrentPosition.Ticks % Length.Ticks) : Length;
        }
    }
}
