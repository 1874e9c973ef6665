/*
 * Drives the popup that reveals ingredients collected from chests and, when the model has
 * shuffles, lets the player re-roll a picked ingredient. During initialization it builds one chest
 * view per chest group and creates the shuffle component only when shuffles exist. It hooks popup
 * and component events on start and unhooks them on stop. Clicking an ingredient sends a shuffle
 * request for the first chest that still has shuffles, then writes the returned shuffle and reward
 * into the shared popup model. Tutorial steps, the rules popup and a confirmation before
 * continuing are layered on top. The rules popup is guarded by one shared in-flight task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.External.NewIngredients.Common;
using BB.Features.Chef.External.NewIngredients.Infrastructure;
using BB.Features.Chef.External.NewIngredients.LoadStatistic;
using BB.Features.Chef.External.Tips.Infrastructure;
using BB.Features.Chef.External.Tips.Models;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Tutorial.Communication;
using BB.Features.Tutorial.Steps;
using BB.MonosyneExt;
using BB.Utils;
using BB.Features.Feed;
using BB.Commands;
using BB.Assets;
using BB.Features.Infra.Coordinators;
using BB.Features.ResourceConfig;
using BB.UI.ShowingBehavior.Settings;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.Chef.External.NewIngredients.FromChest
{
    internal class ChefChestedNewIngredientsWithTooltipsPopupController : ChefNewIngredientsPopupControllerBase<IChefChestedNewIngredientsWithTooltipsPopup, ChefNewIngredientsFromChestPopupModel>
    {
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IUiFactory _uiFactory;
        private readonly ChefNewIngredientsPopupControllerParameters<ChefNewIngredientsFromChestPopupModel> _parameters;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IRequestChefIngredientShuffleCommand _requestChefIngredientShuffleCommand;
        private readonly IRequestChefIngredientShuffleStepCommand _requestChefIngredientShuffleStepCommand;
        private readonly IChefShufflesDynamicConfig _shufflesDynamicConfig;
        private readonly IChefNewIngredientsPopupModelProvider _chefNewIngredientsPopupModelProvider;
        private readonly IErrorHandler _errorHandler;
        private readonly IShowShuffleRulesPopupCommand _showShuffleRulesPopupCommand;
        private readonly IShowShuffleConfirmationPopupCommand _showShuffleConfirmationPopupCommand;
        private readonly Func<AbstractNode, IChefIngredientShuffleWithTooltipsComponent> _chefIngredientShuffleComponentFactory;
        private readonly ITutorialStepsRepository _tutorialStepsRepository;
        private readonly ITutorialApi _tutorialApi;
        /// <summary>
        /// Taken from Model when the controller is built; shuffle results replace entries in its
        /// Shuffles list, so LeftAmount falls as shuffles are used.
        /// </summary>
        private readonly ChefIngredientShufflesModel _shufflesModel;
        /// <summary>
        /// Fixed at construction. Completing the tooltip tutorial step during a shuffle does not
        /// clear it, so tooltips keep showing until this popup closes.
        /// </summary>
        private readonly bool _shouldShowTutorialTooltips;
        private readonly IRewardsManager _rewardsManager;
        /// <summary>
        /// Stays null when the model has no shuffles, which is why OnStart and OnStop check it and
        /// OnDispose uses DisposeIfNotNull.
        /// </summary>
        private IChefIngredientShuffleWithTooltipsComponent _shuffleComponent;
        /// <summary>
        /// Non-null only while a rules popup is open, so that a rules click and the summary-shown
        /// tutorial wait on the same popup instead of opening two.
        /// </summary>
        private Task<bool> _currentShowRulesTask;
        /// <summary>
        /// Counts shuffle results applied so far. Zero marks the first step, and the value is sent
        /// with the retry request so the server step can be fetched.
        /// </summary>
        private int _currentStepNumber;

        public ChefChestedNewIngredientsWithTooltipsPopupController(
            ChefNewIngredientsPopupControllerParameters<ChefNewIngredientsFromChestPopupModel> parameters,
            IFeedpostSharingCommand feedpostSharingCommand,
            IChefResourcesPathResolver chefResourcesPathResolver,
            IShowPopupCommand showPopupCommand,
            IChefAnalytics chefAnalytics,
            IMusicCoordinator musicCoordinator,
            IResourceConfigLoader resourceConfigLoader,
            IUiFactory uiFactory,
            IChefTipViewFactory chefTipViewFactory,
            IOverlayFactory overlayFactory,
            IRequestChefIngredientShuffleCommand requestChefIngredientShuffleCommand,
            IRequestChefIngredientShuffleStepCommand requestChefIngredientShuffleStepCommand,
            IChefShufflesDynamicConfig shufflesDynamicConfig,
            IChefNewIngredientsPopupModelProvider chefNewIngredientsPopupModelProvider,
            IErrorHandler errorHandler,
            IShowShuffleRulesPopupCommand showShuffleRulesPopupCommand,
            IShowShuffleConfirmationPopupCommand showShuffleConfirmationPopupCommand,
            Func<AbstractNode, IChefIngredientShuffleWithTooltipsComponent> chefIngredientShuffleComponentFactory,
            ITutorialStepsRepository tutorialStepsRepository,
            ITutorialApi tutorialApi,
            IChefCollectIngredientsPopupStatisticsManager loadStatisticsManager,
            IRewardsManager rewardsManager)
            : base(parameters, feedpostSharingCommand, showPopupCommand, musicCoordinator, chefTipViewFactory, chefAnalytics, loadStatisticsManager)
        {
            _parameters = parameters;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _chefAnalytics = chefAnalytics;
            _resourceConfigLoader = resourceConfigLoader;
            _uiFactory = uiFactory;
            _overlayFactory = overlayFactory;
            _requestChefIngredientShuffleCommand = requestChefIngredientShuffleCommand;
            _requestChefIngredientShuffleStepCommand = requestChefIngredientShuffleStepCommand;
            _shufflesDynamicConfig = shufflesDynamicConfig;
            _chefNewIngredientsPopupModelProvider = chefNewIngredientsPopupModelProvider;
            _errorHandler = errorHandler;
            _showShuffleRulesPopupCommand = showShuffleRulesPopupCommand;
            _showShuffleConfirmationPopupCommand = showShuffleConfirmationPopupCommand;
            _chefIngredientShuffleComponentFactory = chefIngredientShuffleComponentFactory;
            _tutorialStepsRepository = tutorialStepsRepository;
            _tutorialApi = tutorialApi;
            _rewardsManager = rewardsManager;
            _shufflesModel = Model.ShufflesModel;
            // True only when shuffles exist and the shuffle tooltip tutorial step is not yet
            // complete.
            _shouldShowTutorialTooltips = _shufflesModel.HasShuffles && !_tutorialStepsRepository.IsStepCompleted(TutorialStepId.ChefShuffleTooltipTutorial);
        }

        /// <summary>
        /// While shuffles exist the popup never auto-closes, so the player has time to use them.
        /// </summary>
        protected override bool NeedAutoClose => base.NeedAutoClose && !_shufflesModel.HasShuffles;

        /// <summary>
        /// Summary templates and the summary view are needed when shuffles exist or when the fast
        /// display mode is on.
        /// </summary>
        private bool NeedShowSummary => _shufflesModel.HasShuffles || NeedShowFast;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Chest views and the shuffle component are built here, before OnStart subscribes to
            // the component's RulesClicked event.
            CreateChestView();
            SetupShuffleComponent();
        }

        protected override void OnStart()
        {
            base.OnStart();
            Popup.SkipClicked += OnSkipClicked;
            Popup.SkipAppeared += OnSkipAppeared;
            Popup.IngredientClicked += OnIngredientClicked;
            Popup.SummaryShown += OnSummaryShown;
            if (_shuffleComponent != null)
                _shuffleComponent.RulesClicked += OnRulesClicked;
        }

        protected override ChefGenericShowingBehavior GetShowingBehavior()
        {
            var showingBehavior = base.GetShowingBehavior();
            // Adds tablet scaling to the base behavior while keeping its other options, then
            // replaces the scalable settings with fixed bounds.
            showingBehavior.ShowOptions |= BB.UI.ShowingBehavior.ShowingBehaviorOptions.ScaleForTablet;
            showingBehavior.ScalableSettings = new ScalableSettings(0.75f, 1f, 1.3333334f, 1.7786666f);
            return showingBehavior;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _shuffleComponent.DisposeIfNotNull();
        }

        protected override void OnStop()
        {
            Popup.IngredientClicked -= OnIngredientClicked;
            Popup.SkipClicked -= OnSkipClicked;
            Popup.SkipAppeared -= OnSkipAppeared;
            Popup.SummaryShown -= OnSummaryShown;
            if (_shuffleComponent != null)
                _shuffleComponent.RulesClicked -= OnRulesClicked;
            base.OnStop();
        }

        protected override IChefChestedNewIngredientsWithTooltipsPopup CreatePopup()
        {
            // The tooltip version of the prefab is chosen only when shuffles exist, and the popup
            // is told the same flag.
            string prefabPath = _chefResourcesPathResolver.GetNewIngredientsPopupPath(_parameters.ChefId,
                _shufflesModel.HasShuffles ? ChefNewIngredientsPopupType.ChestedNewIngredientsPopupWithTooltips : ChefNewIngredientsPopupType.ChestedNewIngredientsPopup);
            var popup = _uiFactory.Create<IChefChestedNewIngredientsWithTooltipsPopup>(prefabPath);
            popup.Setup(_shufflesModel.HasShuffles);
            return popup;
        }

        protected override void CreateIngredientTemplates()
        {
            // Both the reveal templates and the summary templates get one entry per summary
            // ingredient.
            int ingredientsAmount = Model.SummaryIngredients.Count;
            string ingredientsTemplatePath = _chefResourcesPathResolver.GetIngredientTemplatePath(_parameters.ChefId,
                _shufflesModel.HasShuffles ? ChefIngredientTemplateType.ChestedIngredientsTemplateWithTooltips : ChefIngredientTemplateType.ChestedIngredientsTemplate);
            Popup.CreateIngredientTemplates(ingredientsTemplatePath, ingredientsAmount);
            if (NeedShowSummary)
            {
                string summaryIngredientsTemplatePath = _chefResourcesPathResolver.GetIngredientTemplatePath(_parameters.ChefId,
                    _shufflesModel.HasShuffles ? ChefIngredientTemplateType.ChestedSummaryIngredientsTemplateWithTooltips : ChefIngredientTemplateType.ChestedSummaryIngredientsTemplate);
                Popup.CreateIngredientsSummaryTemplates(summaryIngredientsTemplatePath, ingredientsAmount);
            }
        }

        protected async override Task SetupPopupAsync()
        {
            string configPath = _chefResourcesPathResolver.GetChestedNewIngredientsPopupConfigPath(_parameters.ChefId);
            OperationResult<ChefChestedNewIngredientsPopupConfig> result = await _resourceConfigLoader.GetConfigAsync<ChefChestedNewIngredientsPopupConfig>(configPath, StopToken);
            // When the config load does not complete, whether it failed or was cancelled, the
            // popup is still set up from the model alone.
            if (result.IsCompleted)
                Popup.Setup(Model, result.Result);
            else
                Popup.Setup(Model);
        }

        protected override IDisposable WrapShowPopupWithAnalytics()
        {
            _chefAnalytics.SendChefFlowNotice(_parameters.ChefId, ChefFlow.GettingNewIngredientsFromChest, ChefFlowAction.Started);
            // Started is sent right away. Finished is sent only when the caller disposes the
            // returned object, so the two notices bracket the time the popup is shown.
            return new DisposableSource(() => { _chefAnalytics.SendChefFlowNotice(_parameters.ChefId, ChefFlow.GettingNewIngredientsFromChest, ChefFlowAction.Finished); });
        }

        protected override void SendContinueButtonClickedAnalytics()
        {
            // The tutorial collect event is sent only when at least one ChefFirstTutorialReward
            // reward is listed.
            if (_rewardsManager.List(RewardEvent.ChefFirstTutorialReward).Any())
                _chefAnalytics.SendTutorialIngredientsCollectClicked(_parameters.ChefId);

            _chefAnalytics.SendChefFlowNotice(_parameters.ChefId, ChefFlow.GettingNewIngredientsFromChest, ChefFlowAction.ButtonClicked);
        }

        protected async override void OnContinueButtonClicked(bool needToShare)
        {
            // This sends the done-shuffling event when every shuffle has been used. The
            // HasShuffles branch below sends the same event again.
            if (_shufflesModel.LeftAmount == 0  && _shufflesModel.TotalAmount != 0)
                _chefAnalytics.SendShuffleDoneShufflingClicked(_parameters.ChefId);

            if (_shufflesModel.HasShuffles)
            {
                _chefAnalytics.SendShuffleDoneShufflingClicked(_parameters.ChefId);
                
                // Continuing with shuffles on hand needs confirmation. The controller may be
                // stopped while the popup is awaited, so it is checked before any more work runs.
                bool areYouSureClicked = await ShowConfirmationPopupAsync(_shufflesModel);
                if (IsControllerDead)
                    return;

                SendAreYouSureAnalytics(areYouSureClicked);
                // Closing the confirmation keeps the popup open, and base continue handling runs
                // only after the player confirms.
                if (!areYouSureClicked)
                    return;
            }

            base.OnContinueButtonClicked(needToShare);
        }

        private void OnSkipClicked()
        {
            // Only regular chests are counted: extra-loot and store-benefit chests are left out of
            // each group's RegularChestsCount.
            _chefAnalytics.SendSkipChestClicked(_parameters.ChefId, Model.ChestsGroups.Sum(g => g.RegularChestsCount));
        }

        private void OnSkipAppeared()
        {
            _chefAnalytics.SendSkipChestAppearedImpression(_parameters.ChefId);
        }

        private void OnIngredientClicked(ChefPickedIngredientModel model)
        {
            // The returned task is not awaited. Errors are shown by ShuffleIngredientAsync through
            // the error popup.
            if (_shufflesModel.HasShuffles)
                ShuffleIngredientAsync(model);
        }

        private async Task ShuffleIngredientAsync(ChefPickedIngredientModel pickedIngredient)
        {
            // Shuffles are spent in list order. First throws if no entry has LeftAmount above
            // zero.
            string chestUuid = _shufflesModel.Shuffles.First(s => s.LeftAmount > 0).ChestUuid;
            IOperationResult<ChefIngredientShuffleResultModel> response;
            // The spinner overlay lives in a child view context and is removed as soon as the
            // request ends, before the result is handled.
            using (var childViewContext = ViewContext.CreateChild())
            using (_overlayFactory.Show(childViewContext, OverlaySettings.SpinnerOverlay))
                response = await _requestChefIngredientShuffleCommand.ExecuteAsync(_parameters.ChefId, pickedIngredient.IngredientId, chestUuid, pickedIngredient.Amount, childViewContext, StopToken);

            // A cancelled request is retried only when the dynamic config allows it and the
            // controller is still alive. The retry asks for the step by chest UUID and the current
            // step number instead of sending the shuffle again.
            if (response.IsCancelled && _shufflesDynamicConfig.RequestRetryEnabled && IsControllerAlive)
            {
                using (Popup.ShowIngredientsSummaryOverlay())
                    response = await _requestChefIngredientShuffleStepCommand.ExecuteAsync(_parameters.ChefId, chestUuid, _currentStepNumber, StopToken);
            }

            // Failed or cancelled responses end the shuffle silently, and the step counter is left
            // unchanged.
            if (!response.IsCompleted) return;

            if (CanApplyShuffleResult(response.Result))
            {
                // This is read before the increment. With TotalAmount 1, the first step leaves 0,
                // so the shuffles-left tooltip was never shown and only the done tooltip appears
                // below.
                bool isFirstShuffleStep = _currentStepNumber == 0;
                _currentStepNumber++;
                // The model is updated before the amount animation and ShowTip, so both see the
                // new LeftAmount and the new TipModel.
                ApplyShuffleResult(response.Result, pickedIngredient);
                _shuffleComponent.SetAmountWithAnimation(_shufflesModel.LeftAmount);
                ShowTip();

                if (_shufflesModel.LeftAmount > 0)
                {
                    if (_shouldShowTutorialTooltips && isFirstShuffleStep)
                        _shuffleComponent.ShowShufflesLeftTooltip();

                    _shuffleComponent.PlayShuffleSound();
                }
                else
                {
                    if (_shouldShowTutorialTooltips)
                    {
                        // The shuffles-left tooltip is shown only on the first step that still
                        // leaves shuffles, so it is hidden only when that step was not also the
                        // last one.
                        if (!isFirstShuffleStep)
                            _shuffleComponent.HideShufflesLeftTooltip();
                        _shuffleComponent.ShowDoneShufflingTooltip();
                    }
                    _shuffleComponent.PlayFinishAllShufflesSound();
                }

                // The tooltip tutorial is marked complete after the first applied shuffle. This
                // does not change _shouldShowTutorialTooltips for the current popup.
                if (!_tutorialStepsRepository.IsStepCompleted(TutorialStepId.ChefShuffleTooltipTutorial))
                {
                    _tutorialStepsRepository.CompleteStep(TutorialStepId.ChefShuffleTooltipTutorial);
                    _tutorialApi.CompleteTutorial(TutorialStepId.ChefShuffleTooltipTutorial);
                }
            }
            else
            {
                using (var context = ViewContext.CreateChild())
                    await _errorHandler.HandleWithErrorPopupAsync(new ReportableError(2215, $"Shuffle with ChestUuid='{response.Result.Shuffle.ChestUuid}' not found"), context, StopToken);
            }
        }

        /// <summary>
        /// This guard ensures ApplyShuffleResult's index lookup finds an entry.
        /// </summary>
        private bool CanApplyShuffleResult(ChefIngredientShuffleResultModel result) => _shufflesModel.Shuffles.Any(s => s.ChestUuid == result.Shuffle.ChestUuid);

        private void ApplyShuffleResult(ChefIngredientShuffleResultModel result, ChefPickedIngredientModel pickedIngredient)
        {
            int shuffleIndex = _shufflesModel.Shuffles.IndexOf(s => s.ChestUuid == result.Shuffle.ChestUuid);
            // The returned shuffle replaces the old entry in place. This is how LeftAmount and
            // HasShuffles on the shared model pick up the spent shuffle.
            _shufflesModel.Shuffles[shuffleIndex] = result.Shuffle;

            ChefNewIngredientModel updatedIngredient = _chefNewIngredientsPopupModelProvider.GetIngredientModel(result.Reward,
                _parameters.Model.IngredientsInPantry);
            // Only the summary entry tied to the clicked picked ingredient gets the new reward
            // model. After that, every entry's ShuffleAvailable is set again, since the last
            // shuffle may just have been used.
            Model.SummaryIngredients.First(i => i.Model.PickedIngredientModel == pickedIngredient).Model = updatedIngredient;
            Model.SummaryIngredients.ForEach(i => i.Model.ShuffleAvailable = _shufflesModel.HasShuffles);

            // The tip is rebuilt from this shuffle's reward alone, replacing the previous tip
            // model.
            ChefExternalTipModel tipModel = _chefNewIngredientsPopupModelProvider.GetChefTipModel(new[]{result.Reward});
            Model.TipModel = tipModel;
        }

        private void CreateChestView()
        {
            Popup.CreateChestViews(GetChestViewsPaths());
        }

        private IEnumerable<string> GetChestViewsPaths()
        {
            // This is a lazy sequence with one chest prefab path per group, in ChestsGroups order.
            // The shuffle flag selects the variant.
            foreach (ChefChestsGroupModel chestModel in Model.ChestsGroups)
                yield return _chefResourcesPathResolver.GetChestedNewIngredientsChestPath(_parameters.ChefId,
                    chestModel.Type, chestModel.ChestSkin, _shufflesModel.HasShuffles);
        }

        private void SetupShuffleComponent()
        {
            if (_shufflesModel.HasShuffles)
            {
                _shuffleComponent = _chefIngredientShuffleComponentFactory(Popup.Content);
                _shuffleComponent.SetAmount(_shufflesModel.LeftAmount);
            }
        }

        private void SendAreYouSureAnalytics(bool isConfirmed)
        {
            if (isConfirmed)
            {
                // Equal counts mean no shuffle was used. For example, 3 left of 3 sends the
                // "didn't use any" event, while 1 left of 3 sends the "didn't use some" event.
                if (_shufflesModel.LeftAmount == _shufflesModel.TotalAmount)
                    _chefAnalytics.SendShuffleDidntUseAnyShufflesImSureClicked(_parameters.ChefId);
                else
                    _chefAnalytics.SendShuffleDidntUseSomeShufflesImSureClicked(_parameters.ChefId);
            }
            else
            {
                if (_shufflesModel.LeftAmount == _shufflesModel.TotalAmount)
                    _chefAnalytics.SendShuffleDidntUseAnyShufflesCloseButtonClicked(_parameters.ChefId);
                else
                    _chefAnalytics.SendShuffleDidntUseSomeShufflesCloseButtonClicked(_parameters.ChefId);
            }
        }

        private async void OnRulesClicked()
        {
            _chefAnalytics.SendChefShuffleRulesClicked(_parameters.ChefId);
            await ShowRulesAsync();
        }

        private async void OnSummaryShown()
        {
            // On the first summary with shuffles, the rules popup is shown. The shuffle tutorial
            // step is completed only if the rules popup reports it was closed, and the controller
            // must still be alive.
            if (_shufflesModel.HasShuffles)
            {
                if (!_tutorialStepsRepository.IsStepCompleted(TutorialStepId.ChefShuffleTutorial))
                {
                    bool rulesClosed = await ShowRulesAsync();
                    if (IsControllerDead)
                        return;

                    if (rulesClosed)
                    {
                        _tutorialStepsRepository.CompleteStep(TutorialStepId.ChefShuffleTutorial);
                        _tutorialApi.CompleteTutorial(TutorialStepId.ChefShuffleTutorial);
                    }
                }

                if (_shouldShowTutorialTooltips)
                    _shuffleComponent.ShowClickToShuffleTooltip();
            }
        }

        private async Task<bool> ShowRulesAsync()
        {
            // A second caller arriving while the popup is open reuses the same task. Clearing the
            // field afterwards lets a later click open the rules again.
            if (_currentShowRulesTask == null)
                _currentShowRulesTask = ExecuteShowRulesCommandAsync();

            bool rulesClosed = await _currentShowRulesTask;
            _currentShowRulesTask = null;
            return rulesClosed;
        }

        private async Task<bool> ExecuteShowRulesCommandAsync()
        {
            using (IViewContext viewContext = ViewContext.CreateChild())
                return await _showShuffleRulesPopupCommand.ExecuteAsync(_parameters.ChefId, viewContext, StopToken);
        }

        private async Task<bool> ShowConfirmationPopupAsync(ChefIngredientShufflesModel shufflesModel)
        {
            using (IViewContext childViewContext = ViewContext.CreateChild())
                return await _showShuffleConfirmationPopupCommand.ExecuteAsync(_parameters.ChefId, shufflesModel, childViewContext, StopToken);
        }
    }
}
