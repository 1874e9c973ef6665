/*
 * Shows a credit total, either set directly or animated from a previous to a current amount, with
 * a maxed-out flag.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Piggy.Common.Views.MainPopup
{
    public interface IPiggyTotalCreditsView : IContentView, IDisposableOwner
    {
        void SetInitialAmount(int amount, bool isMaxedOut);
        void AnimateTotalCredits(int previous, int current, bool isMaxedOut);
    }
}
