/*
 * Extends the events info view with a setter for its animation axis.
 */
using BB.Features.Badges;
using BB.Features.Views;
using BB.Assets;

namespace BB.Features.Postcard.Badges.Views
{
    public interface IPostcardEventsInfoView : IEventsInfoView
    {
        void SetAnimationAxis(AnimationAxis axis);
    }
}
