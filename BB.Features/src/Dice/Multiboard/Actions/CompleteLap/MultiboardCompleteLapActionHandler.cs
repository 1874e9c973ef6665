/*
 * Handles a complete-lap step. It loads a themed fly item view for the context's theme. If the
 * load completed, it passes that view to the lap animator with the lap index and total lap count.
 * The step's task ends only when the animation ends.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.Multiboard.Data;
using BB.Features.Dice.Multiboard.Factories;
using BB.Features.Dice.Multiboard.Views;
using Core;

namespace BB.Features.Dice.Multiboard.Actions.CompleteLap
{
    internal class MultiboardCompleteLapActionHandler : IMultiboardCompleteLapActionHandler
    {
        private readonly IMultiboardMinigameContext _context;
        private readonly IMultiboardCompleteLapAnimator _completeLapAnimator;
        private readonly IMultiboardViewsFactory _viewsFactory;

        public MultiboardCompleteLapActionHandler(IMultiboardMinigameContext context,
            IMultiboardCompleteLapAnimator completeLapAnimator, IMultiboardViewsFactory viewsFactory)
        {
            _context = context;
            _completeLapAnimator = completeLapAnimator;
            _viewsFactory = viewsFactory;
        }

        public async Task HandleAsync(
            CompleteLapStepActionModel actionModel,
            IMultiboardMinigameView minigameView,
            ControllerBase controller,
            IViewContext viewContext,
            CancellationToken token)
        {
            // The fly item is created for each lap step and belongs to this handler until it is
            // handed to the animator.
            var operationResult = await _viewsFactory.CreateCompleteLapFlyItemAsync(_context.ThemeName, token);
            // When the load did not complete, the step ends without animation and no view exists
            // to clean up.
            if (operationResult.IsCompleted)
            {
                // Cancellation may arrive while the view is loading. The view is then disposed
                // here, because it was never attached to the scene and nothing else holds it.
                if (token.IsCancellationRequested)
                {
                    operationResult.Result.Dispose();
                    return;
                }

                // From here on the animator owns the view, and it destroys the view at the end of
                // its sequence.
                await _completeLapAnimator.AnimateAsync(minigameView, operationResult.Result,
                    actionModel.Lap, actionModel.TotalLaps, token);
            }
        }
    }
}
