/*
 * One info page: a piggy data view with Show and Hide, and an AnimationControl flagged by
 * HasAnimationControl.
 */
using Monosyne.Scene.V3;

namespace BB.Features.Piggy.Common.Views.MainPopup
{
    public interface IPiggyInfoPageView : IPiggyDataContentView
    {
        bool HasAnimationControl { get; }
        ControlNode AnimationControl { get; }

        void Show();
        void Hide();
    }
}
