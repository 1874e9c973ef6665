/*
 * Joker feature kinds; Undefined is 0 and therefore the default value.
 */
namespace BB.Features.Joker
{
    public enum JokerFeatureType
    {
        Undefined,
        Album
    }
}
