/*
 * An immutable id and type pair that picks which joker feature paths and scope modules apply.
 */
namespace BB.Features.Joker
{
    internal class JokerFeatureInfo
    {
        public readonly int Id;
        public readonly JokerFeatureType Type;

        public JokerFeatureInfo(int id, JokerFeatureType type)
        {
            Id = id;
            Type = type;
        }
    }
}
