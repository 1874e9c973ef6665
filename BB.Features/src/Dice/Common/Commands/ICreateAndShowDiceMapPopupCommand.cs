/*
 * Declares an internal generic command whose type argument must implement IDiceMapPopupView. It
 * runs with a view context, a showing behavior and a cancellation token.
 */
using BB.Controllers;
using BB.Features.Dice.Common.Views.Popups;
using BB.UI.ShowingBehavior;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Dice.Common.Commands
{
    internal interface ICreateAndShowDiceMapPopupCommand
    {
        Task ExecuteAsync<TView>(
            IViewContext viewContext,
            IShowingBehavior showingBehavior,
            CancellationToken token)
            where TView : IDiceMapPopupView;
    }
}
