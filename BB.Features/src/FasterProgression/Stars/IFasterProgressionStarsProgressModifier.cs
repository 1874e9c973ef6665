/*
 * Declares one internal parameterless TryModify call that returns a bool.
 */
namespace BB.Features.FasterProgression.Stars
{
    internal interface IFasterProgressionStarsProgressModifier
    {
        bool TryModify();
    }
}
