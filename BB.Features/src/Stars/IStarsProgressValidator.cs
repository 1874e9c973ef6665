/*
 * Returns whether a progress value for a city, coming from a named source, passes validation.
 */
namespace BB.Features.Stars
{
    public interface IStarsProgressValidator
    {
        bool Validate(int cityId, int progress, string source);
    }
}
