/*
 * Runs the end of a duel. When a duel loads, it adds a finished step that fetches the duel results
 * under a spinner overlay, stores them in the module's info provider and the event data, and then
 * shows the finish popup through the popup command. Results come from the server for real duels,
 * from a tutorial-completion call for tutorials that show rewards, or as an empty model for other
 * tutorials. Failures are reported upward as PvpErrorEvent with a numeric code. The one exception
 * is an unknown duel type, which throws.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.EventBus;
using BB.Features.Models.Rewards;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Communication.Api;
using BB.Features.Pvp.Core.Communication.Models;
using BB.Features.Pvp.Core.Controllers;
using BB.Features.Pvp.Core.Controllers.Events;
using BB.Features.Pvp.Core.Models;
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel.Events;
using BB.Features.Pvp.Duel.Flow;
using BB.Features.Pvp.Duel.Modules.DuelFinish.Commands;
using BB.Features.Rewards;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.Utils;
using Core;

namespace BB.Features.Pvp.Duel.Modules.DuelFinish.Controllers
{
    internal class PvpDuelFinishModuleController : PvpModuleController<IPvpDuelFinishModuleInfoProvider>
    {
        private readonly IPvpDuelEventBus _duelEventBus;
        private readonly IPvpDuelFlowBuilder _duelFlowBuilder;
        private readonly IPvpDataContext _dataContext;
        private readonly IPvpCommunicationService _communicationService;
        private readonly IPvpShowDuelFinishPopupCommand _showDuelFinishPopupCommand;

        private readonly IOverlayFactory _overlayFactory;

        public PvpDuelFinishModuleController(IPvpAssetsLoader assetsLoader, 
            IPvpDuelEventBus duelEventBus, 
            IPvpDuelFinishModuleInfoProvider infoProvider,
            IPvpDuelFlowBuilder duelFlowBuilder,
            IPvpDataContext dataContext,
            IPvpCommunicationService communicationService,
            IPvpShowDuelFinishPopupCommand showDuelFinishPopupCommand,
            IOverlayFactory overlayFactory) : base(assetsLoader, infoProvider)
        {
            _duelEventBus = duelEventBus;
            _duelFlowBuilder = duelFlowBuilder;
            _dataContext = dataContext;
            _communicationService = communicationService;
            _showDuelFinishPopupCommand = showDuelFinishPopupCommand;
            _overlayFactory = overlayFactory;
        }

        protected override IDisposable[] SubscribeForMessages()
        {
            return new[]
            {
                _duelEventBus.SubscribeCallback<PvpDuelLoadingEvent>(OnDuelLoading)
            };
        }

        private void OnDuelLoading(PvpDuelLoadingEvent @event)
        {
            _duelFlowBuilder.DuelFinishedFlowStepBuilder
                .WithTask(ShowDuelFinishPopupAsync, PvpDuelFinishedFlowStepPriority.ShowDuelFinishPopup);
        }

        private async Task ShowDuelFinishPopupAsync(PvpDuelFlowContext context, CancellationToken token)
        {
            IOperationResult<PvpDuelResultsModel> processResultsTaskResult;

            // The spinner stays up only while the results are being fetched. The using block
            // removes it before the popup is shown.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                processResultsTaskResult = await ProcessDuelResultsAsync(token);
                // The step also stops when the controller died during the await. Both cases report
                // error 113011 and skip everything below.
                if (processResultsTaskResult.IsCancelled || IsControllerDead)
                {
                    DispatchBubblingEvent(new PvpErrorEvent(113011, "Failed to process duel results"));
                    return;
                }
            }

            var duelResultsModel = processResultsTaskResult.Result;

            // The popup command reads its rewards and feed post from
            // IPvpDuelFinishModuleInfoProvider, so the data is set before the command runs.
            InfoProvider.SetData(duelResultsModel);

            _dataContext.Event.ProcessResults(duelResultsModel);

            // Real duels without rewards end here with no popup. Duels whose IsRealDuel is false
            // always reach the popup, even with the empty results model.
            if (_dataContext.Event.CurrentDuel.IsRealDuel && !duelResultsModel.HasRewards)
                return;

            // Only a Failed status is reported. Any other status ends the step silently.
            var showPopupResult = await _showDuelFinishPopupCommand.ExecuteAsync(this, token);
            if (showPopupResult.Status == PvpModuleOperationStatus.Failed)
            {
                DispatchBubblingEvent(new PvpErrorEvent(showPopupResult.ErrorCode, showPopupResult.ErrorMessage));
            }
        }

        /// <summary>
        /// This method is not async, so for an unknown duel type the ArgumentOutOfRangeException is
        /// thrown at the call itself, before any task exists.
        /// </summary>
        private Task<IOperationResult<PvpDuelResultsModel>> ProcessDuelResultsAsync(CancellationToken token)
        {
            var currentMatchDuel = _dataContext.Event.CurrentDuel;

            switch (currentMatchDuel.DuelType)
            {
                case PvpDuelType.Real:
                    // The server resolves a real duel from the data context id and the matched
                    // game id.
                    return _communicationService.ProcessDuelResultsAsync(_dataContext.Id, 
                        _dataContext.Event.CurrentDuel.Matching.GameId, token);

                case PvpDuelType.Tutorial:
                    // Tutorials call the server only when rewards are to be shown. Otherwise a
                    // completed result wrapping PvpDuelResultsModel.Empty is returned without any
                    // request.
                    return currentMatchDuel.ShowDuelRewards
                        ? _communicationService.CompleteTutorialAsync(_dataContext.Id, token)
                        : Task.FromResult(
                            (IOperationResult<PvpDuelResultsModel>) new OperationResult<PvpDuelResultsModel>(PvpDuelResultsModel.Empty));

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
