/*
 * Extends the minigame view with the multiboard dashboard and with awaitable show and hide of the
 * fade used for board changes.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Multiboard.Views.Components;
using Monosyne;

namespace BB.Features.Dice.Multiboard.Views
{
    internal interface IMultiboardMinigameView : IMinigameView, IContentViewWithResult<Unit>
    {
        IMultiboardDashboardComponent Dashboard { get; }

        Task ShowChangeBoardFadeAsync();
        Task HideChangeBoardFadeAsync();
    }
}
