/*
 * Drives the quest-complete popup as a featured-system feature. Before the popup is shown, the
 * quest model is validated, Quests checkpoint resources are preloaded, the popup and a description
 * view are built, and the quest setup and DecorateAsync then run together in one Flow.
 * PrepareViewToShowAsync must succeed before ShowViewAsync and GetView are used, because both read
 * the _popup field it sets. When an ApiCall action result arrives, reward claiming starts,
 * QuestCompleted is raised on the shared QuestsEventAggregator (QuestsController listens to it)
 * and the popup closes. The workflow resumes through Continue once reward handling ends, whether
 * it succeeds or throws.
 */
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.CityFreeRounds;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.Inventory;
using BB.Features.Models.Rewards;
using BB.Features.Quests.Common;
using BB.Features.Quests.Models;
using BB.Features.Quests.Views;
using BB.Features.Resources.Loader;
using BB.Features.Rewards;
using BB.ScreenTracking;
using BB.UI.ShowingBehavior;
using Core;
using Core.Utils;
using Monosyne;
using PackageAttributes;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Actions.Handler;

namespace BB.Features.Quests.Controllers
{
    public class QuestCompleteController : FeatureControllerBase
    {
        private readonly QuestCompleteControllerParameters _parameters;
        private readonly IErrorHandler _errorHandler;
        private readonly IQuestCompletePopUpFactory _questCompletePopUpFactory;
        private readonly IQuestsDescriptionViewFactory _descriptionViewFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IRewardsManager _rewardsManager;
        private readonly IPreloadResourcesCommand _preloadResourcesCommand;
        private readonly IQuestDataValidator _questDataValidator;
        private readonly QuestsEventAggregator _eventAggregator;

        /// <summary>
        /// Assigned only when PrepareViewToShowAsync succeeds, and stays null after a failed or
        /// cancelled preparation.
        /// </summary>
        private IQuestCompletePopUp _popup;
        
        public QuestCompleteController(QuestCompleteControllerParameters parameters,
            IErrorHandler errorHandler,
            IQuestCompletePopUpFactory questCompletePopUpFactory,
            IComponentsBinder binder,
            IQuestsDescriptionViewFactory descriptionViewFactory,
            IShowPopupCommand showPopupCommand,
            IRewardsHandler rewardsHandler,
            IRewardsManager rewardsManager,
            IFeatureWorkflowProcessor featureWorkflowProcessor,
            IPreloadResourcesCommand preloadResourcesCommand,
            IQuestDataValidator questDataValidator,
            QuestsEventAggregator eventAggregator,
            IScreenTracker screenTracker,
            IActionsBinder actionsBinder,
            Func<FeatureErrorContext, IFeatureBindingErrorHandler> bindingErrorHandlerFactory)
            : base(parameters, binder, featureWorkflowProcessor, screenTracker, actionsBinder, bindingErrorHandlerFactory)
        {
            _parameters = parameters;
            _errorHandler = errorHandler;
            _questCompletePopUpFactory = questCompletePopUpFactory;
            _descriptionViewFactory = descriptionViewFactory;
            _showPopupCommand = showPopupCommand;
            _rewardsHandler = rewardsHandler;
            _rewardsManager = rewardsManager;
            _preloadResourcesCommand = preloadResourcesCommand;
            _questDataValidator = questDataValidator;
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Every action type other than ApiCall is ignored. ClaimRewards is async void and is not
        /// awaited, so QuestCompleted is raised and the popup is closed while reward handling may
        /// still be running.
        /// </summary>
        public override void OnActionResult(ActionModel action, IOperationResult data)
        {
            if(action.Type != ActionType.ApiCall)
                return;
            
            ClaimRewards();
            _eventAggregator.QuestCompleted.Raise();
            _popup.DoClose(true); 
        }

        protected override void OnInitialize()
        {
        }
        
        /// <summary>
        /// Both failure paths call Cancel and return false: an invalid quest is reported to the
        /// error handler with code 16600, and a cancelled popup build is not reported. Validation
        /// comes first, so nothing is preloaded for a quest that cannot be shown.
        /// </summary>
        protected override async Task<bool> PrepareViewToShowAsync()
        {
            var validationResult = _questDataValidator.Validate(_parameters.QuestModel);
            
            if (!validationResult.Result)
            {
                // For example, FailReason R and Id "42" produce "Reason: R. QuestId: 42.".
                var reason = $"Reason: {validationResult.FailReason}. QuestId: {_parameters.QuestModel.Id}.";
                _errorHandler.Handle(new ReportableError(16600, reason));
                Cancel();
                return false;
            }
            
            var popupOperation = await CreatePopupAsync(StopToken);
            if (popupOperation.IsCancelled)
            {
                Cancel();
                return false;
            }

            _popup = popupOperation.Result;
            return true;
        }
     
        protected override async Task ShowViewAsync()
        {
            await _showPopupCommand.ShowPopupAsync(this, _popup, ShowingBehaviors.DefaultNoTapOutside);
        }
        
        protected override IContentView GetView()
        {
            return _popup;
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
            // Null-conditional because _popup is never assigned when preparation fails or is
            // cancelled.
            _popup?.Dispose();
        }

        /// <summary>
        /// Hands every reward listed for RewardEvent.Quest to the rewards handler with the quests
        /// handler settings. The finally block calls Continue even when listing or handling throws,
        /// so the feature workflow always resumes. Any exception still escapes this async void
        /// method and is not seen by OnActionResult.
        /// </summary>
        private async void ClaimRewards()
        {
            try
            {
                var rewards = _rewardsManager.List(RewardEvent.Quest).ToArray();
                await _rewardsHandler.HandleAsync(this, rewards, RewardsHandlerSettings.QuestsRewardsHandlerSettings);
            }
            finally
            {
                Continue();
            }
        }

        /// <summary>
        /// Returns an empty OperationResult, which PrepareViewToShowAsync checks through
        /// IsCancelled, in three cases: resources fail to preload, either factory reports
        /// cancellation, or the token is cancelled after setup. Otherwise it returns the filled
        /// popup.
        /// </summary>
        private async Task<OperationResult<IQuestCompletePopUp>> CreatePopupAsync(CancellationToken token)
        {
            var isRequiredResourcesLoaded = await _preloadResourcesCommand.ExecuteAsync(Checkpoints.Quests, ViewContext, token);

            if (!isRequiredResourcesLoaded)
                return new OperationResult<IQuestCompletePopUp>();

            var popupOperation =
                await _questCompletePopUpFactory.CreateAsync(ViewContext, token, OverlaySettings.NoOverlay);

            if (popupOperation.IsCancelled)
                return new OperationResult<IQuestCompletePopUp>();

            var questModel = _parameters.QuestModel;
            // This changes the QuestModel held by the parameters itself, since it is a reference
            // type, before the description view is built from it.
            questModel.Progress = 0;
            
            var descriptionResult = await _descriptionViewFactory.CreateAsync(questModel, ViewContext, QuestDescriptionViewSettings.Default, StopToken);

            if (descriptionResult.IsCancelled)
                return new OperationResult<IQuestCompletePopUp>();

            var questLayout = descriptionResult.Result;
            var popup = popupOperation.Result;

            // SetQuest is wrapped in TaskUtils.Run so that it can run as a task of the Flow next
            // to the decoration.
            if (!token.IsCancellationRequested)
            {
                await new Flow(token, "Prepare QuestCompletePopUp Flow")
                    .WithTask(() => Core.Utils.TaskUtils.Run(() => popup.SetQuest(questModel.IsMegaQuest, questLayout)))
                    .WithTask(() => DecorateAsync(popup, token))
                    .Run();
            }

            // Checked again after the flow because cancellation can arrive while it runs; the
            // caller never receives the popup in that case, so it is disposed here.
            if (token.IsCancellationRequested)
            {
                popup.Dispose();
                return new OperationResult<IQuestCompletePopUp>();
            }

            return new OperationResult<IQuestCompletePopUp>(popup);
        }
    }
}
