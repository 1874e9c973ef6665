/*
 * Runs the reroll ("shuffle") stage of a chest-reward popup. It subscribes to the popup's events
 * and walks the popup from the ingredient view to the summary, and it completes when the popup
 * closes. A tapped ingredient sends a shuffle request behind a spinner, may retry with a step
 * request, and on success rewrites the chest's shuffle entry and the tapped summary ingredient in
 * the shared popup model. A shuffle component built from the popup content shows the remaining
 * count, tooltips and sounds, and raises the rules-button event. The rules button and the first
 * summary showing share one rules-popup task.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.External.CollectIngredients.Common;
using BB.Features.Chef.External.CollectIngredients.Infrastructure;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.MonosyneExt;
using BB.Utils;
using Core;
using Core.Utils;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    /// <summary>
    /// Runs the summary screen where the player taps ingredients to reroll them, and handles
    /// tutorial tooltips, rules popups and completing when the popup closes.
    /// </summary>
    internal class ChefShufflesSummaryController : ControllerWithResultBase
    {
        /// <summary>
        /// Holds the popup, the shared popup model (which ApplyShuffleResult changes) and the
        /// ShowTip callback that runs after each successful reroll.
        /// </summary>
        private readonly Parameters _parameters;

        private readonly IChefAnalytics _chefAnalytics;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IRequestChefIngredientShuffleCommand _requestChefIngredientShuffleCommand;
        private readonly IRequestChefIngredientShuffleStepCommand _requestChefIngredientShuffleStepCommand;
        private readonly IChefShufflesDynamicConfig _shufflesDynamicConfig;
        private readonly IChefCollectIngredientsPopupModelProvider _chefCollectIngredientsPopupModelProvider;
        private readonly IErrorHandler _errorHandler;
        private readonly IShowShuffleRulesPopupCommand _showShuffleRulesPopupCommand;
        private readonly Func<AbstractNode, IChefIngredientShuffleComponent> _chefIngredientShuffleComponentFactory;
        private readonly ITutorialFacade _tutorialFacade;

        /// <summary>
        /// Read after every reroll for the counter, the tooltips and whether further taps are
        /// accepted.
        /// </summary>
        private readonly ChefIngredientShufflesModel _shufflesModel;
        private readonly bool _shouldShowTutorialTooltips;

        private readonly IChefCollectIngredientsFromChestWithShufflePopup _popup;

        /// <summary>
        /// Set in OnStart and may stay null if the factory returns null; OnStop and OnDispose
        /// handle that case.
        /// </summary>
        private IChefIngredientShuffleComponent _shuffleComponent;

        /// <summary>
        /// Non-null only while a rules popup is running; ShowRulesAsync clears it once the popup's
        /// task finishes.
        /// </summary>
        private Task<bool> _currentShowRulesTask;

        /// <summary>
        /// Starts at 0 for each controller. Example: after two successful rerolls it is 2, so a
        /// retried third request asks for step 2.
        /// </summary>
        private int _currentStepNumber;

        public ChefShufflesSummaryController([NotNull] Parameters parameters,
            [NotNull] IChefAnalytics chefAnalytics,
            [NotNull] IOverlayFactory overlayFactory,
            [NotNull] IRequestChefIngredientShuffleCommand requestChefIngredientShuffleCommand,
            [NotNull] IRequestChefIngredientShuffleStepCommand requestChefIngredientShuffleStepCommand,
            [NotNull] IChefShufflesDynamicConfig shufflesDynamicConfig,
            [NotNull] IChefCollectIngredientsPopupModelProvider chefCollectIngredientsPopupModelProvider,
            [NotNull] IErrorHandler errorHandler,
            [NotNull] IShowShuffleRulesPopupCommand showShuffleRulesPopupCommand,
            [NotNull] Func<AbstractNode, IChefIngredientShuffleComponent> chefIngredientShuffleComponentFactory,
            [NotNull] ITutorialFacade tutorialFacade)
        {
            _parameters = parameters;
            _chefAnalytics = chefAnalytics;
            _overlayFactory = overlayFactory;
            _requestChefIngredientShuffleCommand = requestChefIngredientShuffleCommand;
            _requestChefIngredientShuffleStepCommand = requestChefIngredientShuffleStepCommand;
            _shufflesDynamicConfig = shufflesDynamicConfig;
            _chefCollectIngredientsPopupModelProvider = chefCollectIngredientsPopupModelProvider;
            _errorHandler = errorHandler;
            _showShuffleRulesPopupCommand = showShuffleRulesPopupCommand;
            _chefIngredientShuffleComponentFactory = chefIngredientShuffleComponentFactory;
            _tutorialFacade = tutorialFacade;

            _shufflesModel = _parameters.Model.ShufflesModel;
            
            _popup = _parameters.Popup;

            // Worked out once at construction, so finishing the tutorial mid-session does not turn
            // tooltips off until the next opening.
            _shouldShowTutorialTooltips = _shufflesModel.HasShuffles &&
                                          !_tutorialFacade.IsStepCompleted(TutorialStepId.ChefShuffleTooltipTutorial);
        }

        /// <summary>
        /// OnInitialize does nothing; all setup and event wiring happens in OnStart.
        /// </summary>
        public override bool HasFastInitialization => true;
        
        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            // The component is created before the popup events are subscribed, because the reroll
            // and summary handlers call into it.
            SetupShuffleComponent();
            
            _popup.IngredientClicked += OnIngredientClicked;
            _popup.SummaryShown += OnSummaryShown;
            _popup.Closing += OnPopupClosing;
            
            // The popup goes through three stages in this order: wait for Continue, hide the
            // ingredients, show the summary. If the controller was stopped during any await, it
            // completes with Unit.Nothing instead of going on. Otherwise completion comes from
            // OnPopupClosing.
            await _popup.ShowAndWaitContinueButtonClickAsync(StopToken);
            if (IsControllerDead)
            {
                Complete(Unit.Nothing);
                return;
            }
            
            await _popup.HideIngredientsComponentAsync();
            if (IsControllerDead)
            {
                Complete(Unit.Nothing);
                return;
            }
            
            await _popup.ShowSummaryAsync(StopToken);
            if (IsControllerDead)
            {
                Complete(Unit.Nothing);
            }
        }

        /// <summary>
        /// Undoes every subscription made in OnStart and SetupShuffleComponent, so later popup or
        /// component events no longer reach this controller.
        /// </summary>
        protected override void OnStop()
        {
            if (_popup != null)
            {
                _popup.IngredientClicked -= OnIngredientClicked;
                _popup.SummaryShown -= OnSummaryShown;
                _popup.Closing -= OnPopupClosing;
            }
            
            if (_shuffleComponent != null)
            {
                _shuffleComponent.RulesClicked -= OnRulesClicked;
            }
        }

        /// <summary>
        /// Disposes the component built by the factory; it is skipped when that is null.
        /// </summary>
        protected override void OnDispose()
        {
            _shuffleComponent.DisposeIfNotNull();
        }

        private void OnIngredientClicked(ChefPickedIngredientModel model)
        {
            // Taps are ignored once no rerolls remain, so the lookup of a chest with rerolls left
            // below has one to find.
            if (_shufflesModel.HasShuffles)
            {
                // Not awaited; taps during the request are handled by the spinner overlay shown
                // inside.
                ShuffleIngredientAsync(model);
            }
        }

        private async Task ShuffleIngredientAsync(ChefPickedIngredientModel pickedIngredient)
        {
            // Rerolls always use up the first chest that still has rerolls left, in list order.
            var chestUuid = _shufflesModel.Shuffles
                .First(s => s.LeftAmount > 0)
                .ChestUuid;
            IOperationResult<ChefIngredientShuffleResultModel> result;
            // Both usings end when the request returns, so the spinner is gone before any retry or
            // result handling.
            using (var childViewContext = ViewContext.CreateChild())
            using (_overlayFactory.Show(childViewContext, OverlaySettings.SpinnerOverlay))
            {
                result = await _requestChefIngredientShuffleCommand.ExecuteAsync(this, _parameters.Model.ChefId,
                    pickedIngredient.IngredientId, chestUuid, pickedIngredient.Amount, childViewContext, StopToken);
                // Returning here skips both the retry and the result handling, and leaves the
                // model and step count unchanged.
                if (IsControllerDead)
                {
                    return;
                }
            }

            // A cancelled first request is taken to mean the server may already have applied it,
            // so the step request asks for that step's result again.
            var hasBeenCollected = result.IsCancelled;
            // When the retry is skipped because it is disabled or the controller has stopped, the
            // cancelled result goes on to the IsCompleted check below.
            if (hasBeenCollected && _shufflesDynamicConfig.RequestRetryEnabled && IsControllerAlive)
            {
                // The retry uses the popup's own summary overlay instead of the spinner.
                using (_popup.ShowIngredientsSummaryOverlay())
                {
                    result = await _requestChefIngredientShuffleStepCommand.ExecuteAsync(this, _parameters.Model.ChefId,
                        chestUuid, _currentStepNumber, StopToken);
                    if (IsControllerDead)
                    {
                        return;
                    }
                }
            }

            // A result that is not completed changes nothing and shows no error here.
            if (result.IsCompleted)
            {
                // The chest returned by the server must still be in the local list; if it is not,
                // an error popup is shown and the model is left as it was.
                if (CanApplyShuffleResult(result.Result))
                {
                    // Counts successful rerolls in this session; the count is sent as the step
                    // number when a retry is needed.
                    var isFirstShuffleInRow = _currentStepNumber == 0;
                    _currentStepNumber++;

                    // The model is updated first, so the counter reads the new LeftAmount and
                    // ShowTip sees the TipModel that ApplyShuffleResult has just set.
                    ApplyShuffleResult(result.Result, pickedIngredient);
                    
                    // Called without a total, so the counter shows only the remaining number.
                    _shuffleComponent.SetAmountWithAnimation(_shufflesModel.LeftAmount);
                    _parameters.ShowTip();

                    // Example with tooltips on, where LeftAmount goes 2, 1, 0. The first reroll
                    // shows the shufflesLeft tooltip and plays the shuffle sound. The second only
                    // plays the sound. The third hides that tooltip, shows the done tooltip and
                    // plays the finish sound.
                    if (_shufflesModel.LeftAmount > 0)
                    {
                        if (_shouldShowTutorialTooltips && isFirstShuffleInRow)
                        {
                            _shuffleComponent.ShowShufflesLeftTooltip();
                        }

                        _shuffleComponent.PlayShuffleSound();
                    }
                    else
                    {
                        if (_shouldShowTutorialTooltips)
                        {
                            // The shufflesLeft tooltip was shown only after the first reroll, so
                            // it is hidden only when that first reroll was not also the last.
                            if (!isFirstShuffleInRow)
                            {
                                _shuffleComponent.HideShufflesLeftTooltip();
                            }

                            _shuffleComponent.ShowDoneShufflingTooltip();
                        }

                        _shuffleComponent.PlayFinishAllShufflesSound();
                    }

                    // Any successful reroll finishes the tooltip tutorial step, even when tooltips
                    // were not shown.
                    if (!_tutorialFacade.IsStepCompleted(TutorialStepId.ChefShuffleTooltipTutorial))
                    {
                        _tutorialFacade.CompleteStep(TutorialStepId.ChefShuffleTooltipTutorial);
                    }
                }
                else
                {
                    // On this error path _currentStepNumber is not advanced, and the error popup
                    // is awaited in its own child context.
                    using (var childViewContext = ViewContext.CreateChild())
                    {
                        await _errorHandler.HandleWithErrorPopupAsync(
                            new ReportableError(Errors.ChefIngredientShuffleDataError,
                                $"Shuffle with ChestUuid='{result.Result.Shuffle.ChestUuid}' not found"),
                            childViewContext, StopToken);
                    }
                }
            }
        }

        /// <summary>
        /// Matches on ChestUuid alone; the chest's amounts are not compared.
        /// </summary>
        private bool CanApplyShuffleResult(ChefIngredientShuffleResultModel result)
        {
            return _shufflesModel.Shuffles.Any(s => s.ChestUuid == result.Shuffle.ChestUuid);
        }

        /// <summary>
        /// The tapped summary entry takes a model built from the reward, every entry's
        /// ShuffleAvailable is refreshed, and the tip is rebuilt from this single reward.
        /// </summary>
        private void ApplyShuffleResult(ChefIngredientShuffleResultModel result, ChefPickedIngredientModel pickedIngredient)
        {
            // Replaces the chest's entry instead of changing it, since ChefIngredientShuffleModel
            // is immutable; CanApplyShuffleResult has checked that the index exists.
            _shufflesModel.Shuffles[
                _shufflesModel.Shuffles.IndexOf(s => s.ChestUuid == result.Shuffle.ChestUuid)] = result.Shuffle;

            var ingredientModel =
                _chefCollectIngredientsPopupModelProvider.GetIngredientModel(result.Reward,
                    _parameters.Model.IngredientsInPantry);
            // First throws if no summary entry's PickedIngredientModel compares equal with == to
            // the tapped one.
            _parameters.Model.SummaryIngredients
                .First(i => i.Model.PickedIngredientModel == pickedIngredient)
                .Model = ingredientModel;
            // Every entry gets the same flag, so after the last reroll all ingredients show as not
            // shuffleable at once.
            _parameters.Model.SummaryIngredients
                .ForEach(i => i.Model.ShuffleAvailable = _shufflesModel.HasShuffles);

            var tipModel = _chefCollectIngredientsPopupModelProvider.GetChefTipModel(new[] { result.Reward });
            _parameters.Model.TipModel = tipModel;
        }

        /// <summary>
        /// The factory gets the popup's content node. A null result leaves the counter and rules
        /// button unwired.
        /// </summary>
        private void SetupShuffleComponent()
        {
            _shuffleComponent = _chefIngredientShuffleComponentFactory(_popup.Content);
            if (_shuffleComponent != null)
            {
                _shuffleComponent.RulesClicked += OnRulesClicked;
                _shuffleComponent.SetAmount(_shufflesModel.LeftAmount);
            }
        }

        /// <summary>
        /// Analytics is sent on every click, even while a rules popup is already open; the click
        /// then joins that popup's task.
        /// </summary>
        private async void OnRulesClicked()
        {
            _chefAnalytics.SendChefShuffleRulesClicked(_parameters.Model.ChefId);
            await ShowRulesAsync();
        }

        private async void OnSummaryShown()
        {
            if (_shufflesModel.HasShuffles)
            {
                if (!_tutorialFacade.IsStepCompleted(TutorialStepId.ChefShuffleTutorial))
                {
                    // The rules popup shows automatically once, while rerolls remain; the step
                    // completes only if the user closed it, so a cancelled showing comes back next
                    // time.
                    var closedByUser = await ShowRulesAsync();
                    if (IsControllerDead)
                    {
                        return;
                    }

                    if (closedByUser)
                    {
                        _tutorialFacade.CompleteStep(TutorialStepId.ChefShuffleTutorial);
                    }
                }

                // The click tooltip is shown only after the awaited rules popup, if any, has
                // finished.
                if (_shouldShowTutorialTooltips)
                {
                    _shuffleComponent.ShowClickToShuffleTooltip();
                }
            }
        }

        /// <summary>
        /// Shares one running popup task between the rules button and the automatic showing, so the
        /// rules popup cannot open twice.
        /// </summary>
        private async Task<bool> ShowRulesAsync()
        {
            if (_currentShowRulesTask == null)
            {
                _currentShowRulesTask = ExecuteShowRulesCommandAsync();
            }

            // Every caller awaits the same task and gets the same result. The first to resume
            // clears the field, so a later request opens a new popup.
            var completedByUser = await _currentShowRulesTask;
            _currentShowRulesTask = null;

            return completedByUser;
        }

        private async Task<bool> ExecuteShowRulesCommandAsync()
        {
            // The child context lasts only for the command and is disposed when the command
            // returns.
            using (var viewContext = ViewContext.CreateChild())
            {
                return await _showShuffleRulesPopupCommand.ExecuteAsync(_parameters.Model.ChefId, viewContext, StopToken);
            }
        }

        /// <summary>
        /// Any close result, success or failure, completes the controller; the argument is ignored.
        /// </summary>
        private void OnPopupClosing(OperationResult<Unit> _)
        {
            Complete(Unit.Nothing);
        }

        /// <summary>Immutable parameters of ChefShufflesSummaryController.</summary>
        internal class Parameters
        {
            /// <summary>
            /// The popup is the same one whose events OnStart subscribes to, and whose content node
            /// the shuffle component is built from.
            /// </summary>
            public readonly IChefCollectIngredientsFromChestWithShufflePopup Popup;
            public readonly ChefCollectIngredientsFromChestWithShufflePopupModel Model;
            public readonly Action ShowTip;
            
            public Parameters(IChefCollectIngredientsFromChestWithShufflePopup popup,
                ChefCollectIngredientsFromChestWithShufflePopupModel model,
                Action showTip)
            {
                Popup = popup;
                Model = model;
                ShowTip = showTip;
            }
        }
    }
}
