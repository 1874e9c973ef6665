/*
 * Builds the postcard's showing behavior from the start position, the popup's P1 and P2, and the
 * current projection of the popup content's game.
 */
using BB.MonosyneExt;
using Monosyne;

namespace BB.Features.Postcard.Builders
{
    public class ShowingBehaviorBuilder : IShowingBehaviorBuilder
    {
        public IPostcardShowingBehavior Build(Vector2D initial, IPostcardContent content)
        {
            return new PostcardShowingBehavior(initial, content.Popup.P1, content.Popup.P2,
                content.Popup.Content.Game.GetCurrentProjection());
        }
    }
}
