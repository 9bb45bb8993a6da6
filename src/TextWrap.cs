using System.Text;
using Microsoft.Xna.Framework.Graphics;

namespace TriviaGame
{
    public static class TextWrap
    {
        /// <summary>
        /// Breaks the text between words so that no line is wider than width as the font
        /// measures it. A single word wider than width stays whole on a line of its own.
        /// </summary>
        public static StringBuilder WrapText(string text, int width, SpriteFont font)
        {
            StringBuilder wrapped = new StringBuilder();
            float lineWidth = 0f;
            float spaceWidth = font.MeasureString(" ").X;

            foreach (string word in text.Split(' '))
            {
                float wordWidth = font.MeasureString(word).X;
                if (lineWidth > 0f && lineWidth + spaceWidth + wordWidth > width)
                {
                    wrapped.Append('\n');
                    lineWidth = 0f;
                }
                else if (lineWidth > 0f)
                {
                    wrapped.Append(' ');
                    lineWidth += spaceWidth;
                }
                wrapped.Append(word);
                lineWidth += wordWidth;
            }
            return wrapped;
        }
    }
}
