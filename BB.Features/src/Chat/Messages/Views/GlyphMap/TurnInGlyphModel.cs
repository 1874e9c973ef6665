/*
 * Glyph model for a turn-in symbol. Its ratio is 1 for a positive level and 0 for zero or below,
 * and equality and hashing use the level alone.
 */
using BB.Features.CustomGlyph;

namespace BB.Features.Chat.Messages.Views.GlyphMap
{
    public class TurnInGlyphModel : GlyphModelBase
    {
        public readonly int Level;


        public TurnInGlyphModel(int level) : base(level > 0 ? 1 : 0)
        {
            Level = level;
        }


        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TurnInGlyphModel) obj);
        }


        public override int GetHashCode()
        {
            // Level 3 hashes to 3, consistent with level-only equality.
            return Level;
        }


        protected bool Equals(TurnInGlyphModel other)
        {
            return Level == other.Level;
        }
    }
}
