/*
 * Extends a showing behavior with setters that choose the next transition: move right, move left,
 * close or play.
 */
using BB.UI.ShowingBehavior;

namespace BB.Features.Postcard
{
    public interface IPostcardShowingBehavior : IShowingBehavior
    {
        void SetMoveRightTransition();
        void SetMoveLeftTransition();
        void SetCloseTransition();
        void SetPlayTransition();
    }
}
