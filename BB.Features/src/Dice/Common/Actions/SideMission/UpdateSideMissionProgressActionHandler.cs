/*
 * Applies a progress update to a tracked side mission. It overwrites the stored current value,
 * finds the component showing that mission id, and animates from the old value to the new one. A
 * set kept for the current roll makes sure the indicator animation plays only on a mission's first
 * update in that roll.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.MonosyneExt.Utils;

namespace BB.Features.Dice.Common.Actions.SideMission
{
    internal class UpdateSideMissionProgressActionHandler : IUpdateSideMissionProgressActionHandler
    {
        private readonly IDiceMinigameDataFacade _dataFacade;
        private readonly IDiceMinigameDataUpdater _dataUpdater;
        private readonly ISideMissionAnimator _sideMissionsAnimator;

        public UpdateSideMissionProgressActionHandler(IDiceMinigameDataFacade dataFacade, 
                                                      IDiceMinigameDataUpdater dataUpdater, 
                                                      ISideMissionAnimator sideMissionsAnimator)
        {
            _sideMissionsAnimator = sideMissionsAnimator;
            _dataFacade = dataFacade;
            _dataUpdater = dataUpdater;
        }

        public Task HandleAsync(UpdateSideMissionProgressStepActionModel actionModel, IMinigameView minigameView, 
                                ControllerBase controller, IViewContext viewContext, CancellationToken token)
        {
            // The wrapper must already be stored under this id. The completion handler writes one
            // whenever a mission completes.
            var wrapper = _dataUpdater.SideMissions[actionModel.Id];
            var sideMissionView = minigameView.SideMissions.First(m => m.MissionId == actionModel.Id);

            // The old value is read before it is overwritten, because the label animation counts
            // from it.
            var previousValue = wrapper.Current;
            wrapper.Current = actionModel.Value;
            // The first update of a mission within a roll adds its id to the set and shows the
            // indicator. For example, a second update to the same mission in that roll finds the
            // id already present and only moves the bar and label.
            var shouldShowUpdateAnimation = !_dataFacade.SideMissionsUpdatedDuringCurrentRoll.Contains(actionModel.Id);
            if (shouldShowUpdateAnimation)
            {
                _dataFacade.SideMissionsUpdatedDuringCurrentRoll.Add(actionModel.Id);
            }
            
            return _sideMissionsAnimator.GetUpdateProgressAction(minigameView, sideMissionView, previousValue, 
                actionModel.Value, shouldShowUpdateAnimation).StartActionAsync(minigameView.FramePulse, token);
        }
    }
}
