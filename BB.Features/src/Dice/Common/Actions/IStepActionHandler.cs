/*
 * Declares a generic internal handler for one step action type on one minigame view type. The
 * constraints tie TActionModel to StepActionModel and TMinigameView to IMinigameView.
 */
using BB.Controllers;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Dice.Common.Actions
{
    internal interface IStepActionHandler<TActionModel, TMinigameView>
        where TActionModel : StepActionModel
        where TMinigameView : IMinigameView
    {
        Task HandleAsync(
            TActionModel actionModel,
            TMinigameView minigameView,
            ControllerBase controller,
            IViewContext viewContext,
            CancellationToken token);
    }
}
