/*
 * Plays a popup that opens one or more groups of chests in turn, showing the ingredients each
 * chest yields, and can end on a summary of all ingredients. ShowAsync only sets a flag, and the
 * animated run starts from OnShowed; ShowFastAsync shows every group without opening chests one by
 * one and then goes straight to the summary. For each group, StartChestsGroup attaches that
 * group's prebuilt chest view to the placeholder and returns a disposable that detaches it. Skip
 * buttons and chest clicks cancel the per-chest token to cut the wait between chests short.
 * Disposal cancels a second token that the running sequence checks between steps. Before showing,
 * CreateChestViews must create one view per group and Setup must supply the model.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.External.NewIngredients.Common;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using System.Collections.Generic;
using System;
using System.Linq;

namespace BB.Features.Chef.External.NewIngredients.FromChest {
    
    /// <summary>
    /// Shared state such as the current chest view, group model and skip flag lives in fields, so
    /// only one show sequence should run at a time.
    /// </summary>
    internal class ChefChestedNewIngredientsWithTooltipsPopup : ChefNewIngredientsPopupBase, IChefChestedNewIngredientsWithTooltipsPopup {
        public ChefChestedNewIngredientsWithTooltipsPopup(ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IUiFactory uiFactory,
            Func<ContainerNode, IChefNewIngredientsOneScreenComponent> chefNewIngredientsComponentFactory,
            Func<ContainerNode, IChefChestedNewIngredientsSummaryComponent> chefNewIngredientsSummaryComponentFactory,
            IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager, keyboardSettings) {
            _uiFactory = uiFactory;
            _summaryComponent = chefNewIngredientsSummaryComponentFactory(rootNode);
            _summaryComponent.IngredientClicked += OnIngredientClicked;

            // Looked up once by id; the overlay and summary states are later switched by name.
            _summaryOverlayStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("disable_clicks");
            _summaryIngredientsControl = _rootNode.FindByIdAndVerify<IControlComponentHolder>("ingredients_summary");

            _chestPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("chests_plc");
            _buttonContainer = _rootNode.FindByIdAndVerify<IControlComponentHolder>("button_container");
            // Several nodes may share the skip id, so all of them are kept and handled together.
            _skipButtons = _rootNode.FindAllById<AbstractButtonNode>("button_skip");

            _ingredientsComponent = chefNewIngredientsComponentFactory(rootNode);

            _chestViews = new List<IChefChestedNewIngredientsChestView>();

            _disposeCancellationTokenSource = new CancellationTokenSource();
            // Linked to the dispose token, so disposing the popup also cancels any chest-opening
            // token in use.
            _openChestCancellationTokenSource = new RepeatableLinkedCancellationTokenSource(
                _disposeCancellationTokenSource.Token);
        }

        /// <summary>
        /// Views are stored in path order, and AddCurrentChestView picks them by group index, so
        /// there must be at least as many paths as chest groups.
        /// </summary>
        public void CreateChestViews(IEnumerable<string> paths) {
            foreach (string path in paths) {
                _chestViews.Add(_uiFactory.Create<IChefChestedNewIngredientsChestView>(path, true));
            }
        }

        public void CreateIngredientsSummaryTemplates(string summaryIngredientsTemplatePath, int summaryIngredientsCount) {
            _summaryComponent.Initialize(summaryIngredientsTemplatePath, summaryIngredientsCount);
        }

        /// <summary>
        /// If config is null, or holds no interval, the default interval is used; the same fallback
        /// applies to the position distribution. Skip handlers are attached here and detached in
        /// OnDispose.
        /// </summary>
        public void Setup(ChefNewIngredientsFromChestPopupModel model, ChefChestedNewIngredientsPopupConfig config = null) {
            _model = model;
            _switchIntervalMs = config?.SwitchIntervalMs ?? ChefChestedNewIngredientsPopupConfig.DefaultSwitchIntervalMs;
            _ingredientsComponent.SetPositionsDistribution(config?.PositionsDistribution ??
                                                        ChefChestedNewIngredientsPopupConfig.DefaultPositionsDistribution);
            _skipButtons.ForEach(b => b.Clicked += OnSkipButtonClicked);
        }
        
        public override void CreateIngredientTemplates(string templatePath, int count) {
            _ingredientsComponent.CreateIngredientTemplates(templatePath, count);
        }

        /// <summary>
        /// Completes at once; the actual opening sequence is deferred until OnShowed sees this
        /// flag.
        /// </summary>
        public override Task ShowAsync() {
            _shouldShowAfterPopupShowed = true;
            return Task.CompletedTask;
        }
        
        public override Task ShowFastAsync() {
            return ShowWithSummaryFastAsync();
        }

        /// <summary>
        /// Only the summary control is animated out; chest views are removed separately by their
        /// group disposable or by OnDispose.
        /// </summary>
        public override Task HideAsync() {
            return _summaryIngredientsControl.ToStateAsync("hide_anim");
        }

        /// <summary>
        /// The overlay stays on until the returned object is disposed, which switches the state to
        /// "off".
        /// </summary>
        public IDisposable ShowIngredientsSummaryOverlay() {
            _summaryOverlayStates.ToState("overlay");
            return new DisposableSource(() => {
                _summaryOverlayStates.ToState("off");
            });
        }

        /// <summary>
        /// When true, ShowWithSummaryAsync waits for a go click and then shows the summary; when
        /// false it ends on tips and the button container with no summary.
        /// </summary>
        public void Setup(bool isContinueButtonEnabled) {
            _useContinueButton = isContinueButtonEnabled;
        }

        /// <summary>
        /// The current view is detached first so its click handler is removed before all views are
        /// disposed. Cancelling the dispose token makes a running sequence return at its next
        /// check.
        /// </summary>
        protected override void OnDispose() {
            RemoveCurrentChestView();
            _ingredientsComponent.Dispose();
            _chestViews.ForEach(c => c.Dispose());
            _disposeCancellationTokenSource.Cancel();
            _disposeCancellationTokenSource.Dispose();
            _skipButtons.ForEach(b => b.Clicked -= OnSkipButtonClicked);
            _summaryComponent.IngredientClicked -= OnIngredientClicked;
            base.OnDispose();
        }

        /// <summary>
        /// Being async void, any exception from the sequence is not observed by a caller. The full
        /// sequence runs only after ShowAsync; ShowFastAsync never sets the flag.
        /// </summary>
        protected override async void OnShowed() {
            base.OnShowed();
            if (_shouldShowAfterPopupShowed) {
                await ShowWithSummaryAsync();
            }
        }

        /// <summary>
        /// A group with a store benefit shows the chest with that benefit; otherwise the plain show
        /// animation plays.
        /// </summary>
        private async Task ShowFirstChestAsync() {
            if (_currentChestsGroupModel.HasStoreBenefit) {
                var storeBenefit = GetStoreBenefit(_currentChestsGroupModel);
                _currentChestView.SetupBenefit(storeBenefit);
                await _currentChestView.ShowBenefitAsync();
            } else {
                await _currentChestView.ShowAsync();
            }
        }

        /// <summary>
        /// The number is updated before the open animation, and extra-loot chests use their own
        /// open animation.
        /// </summary>
        private Task OpenChestAsync(int chestIndex) {
            SetupChestNumber(chestIndex);
            return _currentChestsGroupModel.Chests[chestIndex].IsExtraLoot ? 
                _currentChestView.OpenExtraAsync() : _currentChestView.OpenNextAsync();
        }

        private Task ShowChestGroupFastAsync() {
            if (_currentChestsGroupModel.HasStoreBenefit) {
                var storeBenefit = GetStoreBenefit(_currentChestsGroupModel);
                return _currentChestView.ShowFastWithBenefitAsync(storeBenefit);
            }

            return _currentChestView.ShowFastAsync();
        }

        /// <summary>
        /// First throws if no chest carries IsStoreBenefit, so callers only reach this when
        /// HasStoreBenefit is true.
        /// </summary>
        private static ChefStoreBenefitModel GetStoreBenefit(ChefChestsGroupModel chestsGroup) {
            return chestsGroup.Chests.First(c => c.IsStoreBenefit).StoreBenefit;
        }

        /// <summary>
        /// Cancelling ends the current wait between chests early, so the next chest opens at once.
        /// </summary>
        private void OnChestButtonClicked() {
            _openChestCancellationTokenSource.Cancel();
        }

        /// <summary>
        /// The flag is read at the start of the next chest iteration, where the remaining chests
        /// are skipped. Raising SkipClicked here is also what ShowAndWaitContinueButtonClickAsync
        /// waits for.
        /// </summary>
        private void OnSkipButtonClicked() {
            _isSkipClicked = true;
            _ingredientsComponent.ToFastMode();
            SkipClicked();
            _openChestCancellationTokenSource.Cancel();
        }

        private void OnIngredientClicked(ChefPickedIngredientModel model) {
            IngredientClicked(model);
        }

        /// <summary>
        /// All remaining chests' ingredients are flattened into one array and shown together before
        /// the chest view plays its skip animation.
        /// </summary>
        private async Task SkipAsync(IEnumerable<ChefChestModel> restChests) {
            HideSkipButton();
            var ingredients = restChests.SelectMany(c => c.Ingredients).ToArray();
            await _ingredientsComponent.ShowAsync(ingredients, _openChestCancellationTokenSource.Token);
            await _currentChestView.SkipAsync();
        }

        private void HideSkipButton() {
            _skipButtons.ForEach(b => b.ToState("skip_fade_anim"));
        }

        private void ShowSkipButton() {
            _skipButtons.ForEach(b => b.ToState("show_skip"));
            SkipAppeared();
        }

        /// <summary>
        /// Chest events are blocked while a chest opens; the chest at the highest index takes the
        /// last-chest path.
        /// </summary>
        private async Task ContinueOpeningAsync(int chestIndex, CancellationToken token) {
            using (_currentChestView.BlockEvents()) {
                if (_chestsMaxIndex == chestIndex) {
                    await OpenLastChestAsync(token);
                } else {
                    await OpenNextChestAsync(chestIndex, token);
                }
            }
        }

        /// <summary>
        /// For each group the first chest opens, then chests 1 to _chestsMaxIndex follow after the
        /// switch interval. With four chests, chests 1 and 2 open via OpenNextChestAsync and chest
        /// 3 via OpenLastChestAsync. A single-chest group has no loop, so its view is hidden right
        /// after opening and no skip button appears.
        /// </summary>
        private async Task ShowWithSummaryAsync() {
            for (var groupIndex = 0; groupIndex < _model.ChestsGroups.Count; groupIndex++) {
                using (StartChestsGroup(groupIndex)) {
                    using (_currentChestView.BlockEvents()) {
                        await OpenFirstChestAsync(groupIndex == 0);
                        if (_chestsMaxIndex > 0) {
                            ShowSkipButton();
                        } else {
                            await _currentChestView.HideAsync();
                        }
                    }

                    for (var chestIndex = 1; chestIndex <= _chestsMaxIndex; chestIndex++) {
                        // The token is read fresh on each iteration, before waiting, so a cancel
                        // from a click applies to this chest.
                        var openChestToken = _openChestCancellationTokenSource.Token;
                        if (_isSkipClicked) {
                            var restChests = _currentChestsGroupModel.Chests.Where((_, i) => i >= chestIndex);
                            await SkipAsync(restChests);
                            break;
                        }
                        // The timer itself takes no token; the wait ends early when the open token
                        // is cancelled by a chest or skip click.
                        await GameTimer.Wait(_switchIntervalMs, _rootNode.Game.FramePulse, default)
                            .WithFastCancellationSafe(openChestToken);
                        // Disposal also cancels the linked open token and ends the wait, so this
                        // check stops the run before touching disposed views.
                        if (_disposeCancellationTokenSource.IsCancellationRequested) {
                            return;
                        }
                        await ContinueOpeningAsync(chestIndex, openChestToken);
                    }
                }
            }

            // Reached after every group has finished; the remaining steps are skipped if the popup
            // was disposed during the last group.
            if (_disposeCancellationTokenSource.IsCancellationRequested) {
                return;
            }
            
            if (_useContinueButton) {
                await ShowAndWaitContinueButtonClickAsync();
                if (_disposeCancellationTokenSource.IsCancellationRequested) {
                    return;
                }
                await _ingredientsComponent.HideAsync();
                if (_disposeCancellationTokenSource.IsCancellationRequested) {
                    return;
                }
                await ShowSummaryAsync();
            } else {
                // Without a continue button the summary is never shown, so SummaryShown is not
                // raised on this path.
                RaiseTipShowRequested();
                await _buttonContainer.ToStateAsync("start");
            }
        }

        /// <summary>
        /// The go click is observed through SkipClicked, which the skip buttons raise; the wait
        /// also ends if the popup is disposed.
        /// </summary>
        private async Task ShowAndWaitContinueButtonClickAsync() {
            RibbonAnimationControl.ToState("show_go_btn");
            await TaskUtils.FromEventSafe(a => SkipClicked += a, a => SkipClicked -= a,
                _disposeCancellationTokenSource.Token);
            RibbonAnimationControl.ToState("after_go_click");
        }

        /// <summary>
        /// Groups are shown one after another, each with its ribbon, and the full ribbon animation
        /// plays only for the first group.
        /// </summary>
        private async Task ShowWithSummaryFastAsync() {
            for (var groupIndex = 0; groupIndex < _model.ChestsGroups.Count; groupIndex++) {
                using (StartChestsGroup(groupIndex)) {
                    using (_currentChestView.BlockEvents()) {
                        await Task.WhenAll(ShowChestGroupFastAsync(), ShowRibbonAsync(groupIndex == 0));
                    }
                }
            }

            await ShowSummaryAsync();
        }

        /// <summary>
        /// Later groups pass false so the ribbon only replays its text. The chest number is set for
        /// index 0 after the chest appears and before it opens.
        /// </summary>
        private async Task OpenFirstChestAsync(bool fullRibbonAnimation = true) {
            await Task.WhenAll(ShowFirstChestAsync(), ShowRibbonAsync(fullRibbonAnimation));
            SetupChestNumber(0);
            await Task.WhenAll(_currentChestView.OpenAsync(),
                ShowInitialIngredientsAsync(_currentChestsGroupModel.Chests[0]));
        }

        private async Task ShowInitialIngredientsAsync(ChefChestModel chest) {
            await _ingredientsComponent.ShowInitialAsync(chest.Ingredients);
            _ingredientsComponent.PlayTemplateAnimations();
        }

        /// <summary>
        /// The ingredients and the chest open animation run in parallel, both cut short by the same
        /// token.
        /// </summary>
        private async Task OpenNextChestAsync(int chestIndex, CancellationToken token) {
            SetupChestNumber(chestIndex);
            await Task.WhenAll(_ingredientsComponent.ShowAsync(_currentChestsGroupModel.Chests[chestIndex].Ingredients, token), 
                OpenChestAsync(chestIndex).WithFastCancellationSafe(token));
        }

        /// <summary>
        /// The number is hidden for the last chest, and its view is hidden once both the
        /// ingredients and the open animation finish.
        /// </summary>
        private async Task OpenLastChestAsync(CancellationToken token) {
            HideSkipButton();
            _currentChestView.NumberIsVisible = false;
            await Task.WhenAll(ShowAndPlayTemplateAnimationsAsync(), OpenChestAsync(_chestsMaxIndex));
            await _currentChestView.HideAsync();

            async Task ShowAndPlayTemplateAnimationsAsync() {
                await _ingredientsComponent.ShowAsync(_currentChestsGroupModel.Chests[_chestsMaxIndex].Ingredients, token);
                await _ingredientsComponent.PlayTemplateAnimationsAsync();
            }
        }

        /// <summary>
        /// Shows how many regular chests remain after this one. With RegularChestsCount 3, index 0
        /// gives 2 and index 2 gives 0; any value of zero or below hides the number.
        /// </summary>
        private void SetupChestNumber(int chestIndex) {
            var currentNumber = _currentChestsGroupModel.RegularChestsCount - chestIndex - 1;
            _currentChestView.Number = currentNumber;
            _currentChestView.NumberIsVisible = currentNumber > 0;
        }

        private Task ShowRibbonAsync(bool fullRibbonAnimation) {
            return RibbonAnimationControl.ToStateAsync(fullRibbonAnimation ? "start" : "start_text");
        }

        /// <summary>
        /// Before any chest opens, the full regular count is shown, but only when it is above one.
        /// </summary>
        private void ConfigureChest() {
            _currentChestView.Number = _currentChestsGroupModel.RegularChestsCount;
            _currentChestView.NumberIsVisible = _currentChestsGroupModel.RegularChestsCount > 1;
            _currentChestView.SetShufflesAmountSafe(_currentChestsGroupModel.ShufflesAmount);
        }

        /// <summary>
        /// The summary is filled and shown, tips are requested, and then the buttons and summary
        /// animate together before SummaryShown is raised.
        /// </summary>
        private async Task ShowSummaryAsync() {
            _summaryComponent.Update(_model.SummaryIngredients);
            await _summaryComponent.ShowAsync();
            RaiseTipShowRequested();
            await Task.WhenAll(_buttonContainer.ToStateAsync("start"), _summaryComponent.AnimateAsync());
            SummaryShown();
        }

        /// <summary>
        /// For later groups, the previous group's ingredients start hiding without being awaited.
        /// The max index is the chest count minus one, and the returned disposable detaches the
        /// view when the group ends.
        /// </summary>
        private IDisposable StartChestsGroup(int groupIndex) {
            if (groupIndex > 0) {
                _ingredientsComponent.HideAsync();
            }

            _currentChestsGroupModel = _model.ChestsGroups[groupIndex];
            _chestsMaxIndex = _currentChestsGroupModel.Chests.Count - 1;
            AddCurrentChestView(groupIndex);
            ConfigureChest();

            return new DisposableSource(RemoveCurrentChestView);
        }

        /// <summary>
        /// The click handler is attached only while the view is current, so clicks on other views
        /// never cancel this group's opening.
        /// </summary>
        private void AddCurrentChestView(int index) {
            _currentChestView = _chestViews[index];
            _currentChestView.ChestButtonClicked += OnChestButtonClicked;
            _chestPlaceholder.AddChild(_currentChestView);
        }

        /// <summary>
        /// The null check lets this run again without effect, for example from OnDispose after the
        /// group's disposable has already removed the view.
        /// </summary>
        private void RemoveCurrentChestView() {
            if (_currentChestView != null) {
                _currentChestView.ChestButtonClicked -= OnChestButtonClicked;
                _chestPlaceholder.RemoveChild(_currentChestView);
                _currentChestView = null;
            }
        }

        private readonly IUiFactory _uiFactory;
        private readonly IChefChestedNewIngredientsSummaryComponent _summaryComponent;
        private readonly ContainerNode _chestPlaceholder;
        private readonly IControlComponentHolder _buttonContainer;
        private readonly List<AbstractButtonNode> _skipButtons;
        private readonly IControlComponentHolder _summaryIngredientsControl;
        private readonly IControlComponentHolder _summaryOverlayStates;

        private readonly List<IChefChestedNewIngredientsChestView> _chestViews;
        /// <summary>
        /// Cancelled by chest and skip clicks to cut short waits and openings; the sequence loop
        /// reads a new token from it for each chest.
        /// </summary>
        private readonly RepeatableLinkedCancellationTokenSource _openChestCancellationTokenSource;
        private readonly CancellationTokenSource _disposeCancellationTokenSource;
        private readonly IChefNewIngredientsOneScreenComponent _ingredientsComponent;

        private int _switchIntervalMs;
        private bool _shouldShowAfterPopupShowed;
        /// <summary>
        /// Set by any skip click and never reset, so every later group in the run skips its
        /// remaining chests.
        /// </summary>
        private bool _isSkipClicked;
        /// <summary>
        /// Index of the last chest in the current group; set in StartChestsGroup.
        /// </summary>
        private int _chestsMaxIndex;
        private ChefNewIngredientsFromChestPopupModel _model;
        private IChefChestedNewIngredientsChestView _currentChestView;
        private ChefChestsGroupModel _currentChestsGroupModel;
        private bool _useContinueButton;

        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check even
        /// when nothing is subscribed.
        /// </summary>
        public event Action SkipClicked = () => { };
        public event Action SkipAppeared = () => { };
        public event Action<ChefPickedIngredientModel> IngredientClicked = (_) => { };
        public event Action SummaryShown = () => { };
    }
}
