/*
 * Glyph model for a smiley identified only by id. The ratio plays no part in equality or hashing,
 * so two models with the same id and different ratios are equal.
 */
using BB.Features.CustomGlyph;

namespace BB.Features.Chat.Messages.Views.GlyphMap
{
    public class SmileyGlyphModel : GlyphModelBase
    {
        public readonly int Id;


        public SmileyGlyphModel(int id, float ratio) : base(ratio)
        {
            Id = id;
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

            return Equals((SmileyGlyphModel) obj);
        }


        public override int GetHashCode()
        {
            // The id itself is the hash, consistent with id-only equality.
            return Id;
        }


        protected bool Equals(SmileyGlyphModel other)
        {
            return Id == other.Id;
        }
    }
}
