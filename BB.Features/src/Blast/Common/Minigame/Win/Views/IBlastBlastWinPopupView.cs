/*
 * Hidable Blast win popup with a share checkbox and a rewards component. Show displays it, one
 * task completes once the congratulations part is hidden, and HideScreenAsync hides the screen.
 */
using BB.Features.Blast.Common.Minigame.Popups.Views.Common;
using BB.Features.Views.Components;
using System.Threading.Tasks;
using System.Threading;

namespace BB.Features.Blast.Common.Minigame.Win.Views
{
    internal interface IBlastBlastWinPopupView : IBlastHidablePopupView
    {
        bool IsShareChecked { get; }
        IRewardsComponent RewardsComponent { get; }

        void SetShareVisibility(bool isVisible);
        void Show();
        Task WaitUntilCongratulationsHidAsync(CancellationToken cancellationToken);
        Task HideScreenAsync();
    }
}
