/*
 * Builds a postcard showing behavior from an initial vector and the postcard content.
 */
using Monosyne;

namespace BB.Features.Postcard.Builders
{
    public interface IShowingBehaviorBuilder
    {
        IPostcardShowingBehavior Build(Vector2D initial, IPostcardContent content);
    }
}
