/*
 * Drives the chest-opening popup. Setup stores the chest groups and the summary ingredients.
 * StartChestsGroup makes a group current, attaches the chest view with the same index into the
 * placeholder, and returns a handle that detaches it. OpenFirstChestAsync shows and opens chest 0.
 * ContinueOpeningAsync opens each following chest, and the last chest ends by hiding the view.
 * SkipAsync dumps all remaining ingredients at once, and ShowSummaryAsync reveals the summary and
 * raises SummaryShown. SetChestViews and Setup must run before StartChestsGroup, and the opening
 * methods need a started group because they read CurrentChestView and CurrentChestsGroupModel.
 */
using BB.Assets;
using BB.Features.Chef.External.CollectIngredients.Common;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;

using Core.Utils;

using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal abstract class ChefCollectIngredientsFromChestPopupBase : ChefCollectIngredientsPopupBase, IChefCollectIngredientsFromChestPopupBase
    {
        protected readonly IControlComponentHolder ButtonContainer;
        protected readonly IChefCollectIngredientsOneScreenComponent IngredientsComponent;
        private readonly IChefCollectIngredientsFromChestSummaryComponent _summaryComponent;
        private readonly ContainerNode _chestPlaceholder;
        private readonly List<AbstractButtonNode> _skipButtons;
        private readonly IControlComponentHolder _summaryIngredientsControl;
        private readonly IControlComponentHolder _summaryOverlayStates;
        /// <summary>
        /// Holds one view per chest group, matched by group index in AddCurrentChestView. The views
        /// are owned here and disposed in OnDispose.
        /// </summary>
        private readonly List<IChefIngredientsChestView> _chestViews;
        /// <summary>
        /// The index of the last chest in the current group, set by StartChestsGroup.
        /// ContinueOpeningAsync compares against it to choose the last-chest path.
        /// </summary>
        private int _chestsMaxIndex;
        private IReadOnlyList<ChefChestsGroupModel> _chestsGroups;
        private IReadOnlyList<ChefIngredientCollectedViewModel> _summaryIngredients;

        /// <summary>
        /// Null outside a started group; AddCurrentChestView sets it and RemoveCurrentChestView
        /// clears it.
        /// </summary>
        protected IChefIngredientsChestView CurrentChestView;
        protected ChefChestsGroupModel CurrentChestsGroupModel;

        public event Action SkipClicked = delegate { };
        public event Action SkipAppeared = delegate { };
        public event Action<ChefPickedIngredientModel> IngredientClicked = delegate { };
        public event Action SummaryShown = delegate { };
        public event Action ChestButtonClicked = delegate { };

        protected ChefCollectIngredientsFromChestPopupBase(ContainerNode rootNode, IHierarchicContentManager contentManager, Func<ContainerNode, IChefCollectIngredientsOneScreenComponent> chefCollectIngredientsOneScreenComponentFactory, Func<ContainerNode, IChefCollectIngredientsFromChestSummaryComponent> chefCollectIngredientsSummaryComponentFactory, IPopupKeyboardSettings keyboardSettings)
          : base(rootNode, contentManager, keyboardSettings)
        {
            _summaryComponent = chefCollectIngredientsSummaryComponentFactory(rootNode);
            _summaryComponent.IngredientClicked += OnIngredientClicked;
            _summaryOverlayStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("disable_clicks");
            _summaryIngredientsControl = rootNode.FindByIdAndVerify<IControlComponentHolder>("ingredients_summary");
            _chestPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("chests_plc");
            ButtonContainer = _rootNode.FindByIdAndVerify<IControlComponentHolder>("button_container");
            _skipButtons = _rootNode.FindAllById<AbstractButtonNode>("button_skip");
            IngredientsComponent = chefCollectIngredientsOneScreenComponentFactory(rootNode);
            _chestViews = new List<IChefIngredientsChestView>();
        }

        /// <summary>
        /// Appends rather than replaces, so the order of the views must match the order of the
        /// groups later passed to Setup.
        /// </summary>
        public void SetChestViews(IChefIngredientsChestView[] views)
        {
            _chestViews.AddRange(views);
        }

        public void CreateIngredientsSummaryTemplates(string summaryIngredientsTemplatePath, int summaryIngredientsCount)
        {
            _summaryComponent.Initialize(summaryIngredientsTemplatePath, summaryIngredientsCount);
        }

        /// <summary>
        /// A null config, or a config whose PositionsDistribution is null, falls back to the
        /// default distribution table. The skip handlers attached here are detached in OnDispose.
        /// </summary>
        public void Setup(IReadOnlyList<ChefChestsGroupModel> chestsGroups, IReadOnlyList<ChefIngredientCollectedViewModel> summaryIngredients, ChefCollectIngredientsFromChestPopupConfig config = null)
        {
            _chestsGroups = chestsGroups;
            _summaryIngredients = summaryIngredients;
            IngredientsComponent.SetPositionsDistribution(config?.PositionsDistribution ?? ChefCollectIngredientsFromChestPopupConfig.DefaultPositionsDistribution);
            _skipButtons.ForEach(b => b.Clicked += OnSkipButtonClicked);
        }

        public override void CreateIngredientTemplates(string templatePath, int count)
        {
            IngredientsComponent.CreateIngredientTemplates(templatePath, count);
        }

        /// <summary>
        /// Only plays the summary ingredients' "hide_anim" state; the chest view is hidden
        /// separately.
        /// </summary>
        public override Task HideAsync()
        {
            return _summaryIngredientsControl.ToStateAsync("hide_anim");
        }

        /// <summary>
        /// Meant for a using block: the overlay state is applied now, and disposing the handle
        /// switches it to "off".
        /// </summary>
        public IDisposable ShowIngredientsSummaryOverlay()
        {
            _summaryOverlayStates.ToState("overlay");
            return new DisposableSource(() => _summaryOverlayStates.ToState("off"));
        }

        /// <summary>
        /// A group with a store benefit takes the benefit from its first chest flagged
        /// IsStoreBenefit. First throws if HasStoreBenefit is true but no chest carries the flag.
        /// </summary>
        public Task ShowChestGroupFastAsync()
        {
            if (CurrentChestsGroupModel.HasStoreBenefit)
            {
                var chestsGroup = GetStoreBenefit(CurrentChestsGroupModel);
                return CurrentChestView.ShowFastWithBenefitAsync(chestsGroup);
            }
            return CurrentChestView.ShowFastAsync();
        }

        public Task HideCurrentChestViewAsync()
        {
            return CurrentChestView.HideAsync();
        }

        public void ShowSkipButton()
        {
            _skipButtons.ForEach(b => b.ToState("show_skip"));
            SkipAppeared();
        }

        /// <summary>
        /// Chest input is blocked while the chest opens, and the using block restores it even if
        /// the await throws. For a group of 3 chests, _chestsMaxIndex is 2, so index 1 opens
        /// normally and index 2 takes the last-chest path.
        /// </summary>
        public async Task ContinueOpeningAsync(int chestIndex, CancellationToken token)
        {
            using (CurrentChestView.BlockEvents())
            {
                if (_chestsMaxIndex == chestIndex)
                {
                    await OpenLastChestAsync(token);
                }
                else
                {
                    await OpenNextChestAsync(chestIndex, token);
                }
            }
        }

        public void ShowTips()
        {
            RaiseTipShowRequested();
        }

        /// <summary>
        /// The chest and ribbon animations run in parallel. After a cancellation, chest 0 is never
        /// opened.
        /// </summary>
        public async Task OpenFirstChestAsync(bool fullRibbonAnimation, CancellationToken token)
        {
            await Task.WhenAll(ShowFirstChestAsync(), ShowRibbonAsync(fullRibbonAnimation));
            if (token.IsCancellationRequested)
            {
                return;
            }
            SetupChestNumber(0);
            // Chest 0 opens at the same time as its ingredients appear. The local function below
            // plays the template animations only if no cancellation arrived during
            // ShowInitialAsync.
            await Task.WhenAll(CurrentChestView.OpenAsync(), ShowFirstChestIngredientsAsync(CurrentChestsGroupModel.Chests[0]));
            async Task ShowFirstChestIngredientsAsync(ChefChestModel chest)
            {
                await IngredientsComponent.ShowInitialAsync(chest.Ingredients);
                if (token.IsCancellationRequested)
                {
                    return;
                }
                IngredientsComponent.PlayTemplateAnimations();
            }
        }

        public Task ShowRibbonAsync(bool fullRibbonAnimation)
        {
            // True plays the full ribbon "start" state; false plays "start_text" only.
            return RibbonAnimationControl.ToStateAsync(fullRibbonAnimation ? "start" : "start_text");
        }

        /// <summary>
        /// The summary is refilled from the list stored by Setup before it is shown. Tips appear
        /// once it is visible, then the buttons and the summary animation run together.
        /// SummaryShown is raised only when neither await was cancelled.
        /// </summary>
        public async Task ShowSummaryAsync(CancellationToken token)
        {
            _summaryComponent.Update(_summaryIngredients);
            await _summaryComponent.ShowAsync();
            if (token.IsCancellationRequested)
            {
                return;
            }
            ShowTips();
            await Task.WhenAll(ButtonContainer.ToStateAsync("start"), _summaryComponent.AnimateAsync());
            if (token.IsCancellationRequested)
            {
                return;
            }
            SummaryShown();
        }

        /// <summary>
        /// For any group after the first, the previous group's ingredients are hidden without
        /// awaiting, so that runs alongside the new chest setup. Group index 1 uses _chestViews[1];
        /// an empty group would set _chestsMaxIndex to -1.
        /// </summary>
        public IDisposable StartChestsGroup(int groupIndex)
        {
            if (groupIndex > 0)
            {
                IngredientsComponent.HideAsync();
            }
            CurrentChestsGroupModel = _chestsGroups[groupIndex];
            _chestsMaxIndex = CurrentChestsGroupModel.Chests.Count - 1;
            AddCurrentChestView(groupIndex);
            ConfigureChest();
            // Disposing the returned handle detaches the view; RemoveCurrentChestView tolerates
            // repeats, so OnDispose may call it again.
            return new DisposableSource(RemoveCurrentChestView);
        }

        /// <summary>
        /// The skip button fades first. Then the ingredients of all remaining chests are flattened
        /// into one array and shown in a single call, and the chest's skip animation plays only if
        /// not cancelled.
        /// </summary>
        public async Task SkipAsync(IEnumerable<ChefChestModel> restChests, CancellationToken token)
        {
            HideSkipButton();
            var ingredients = restChests.SelectMany(c => c.Ingredients).ToArray();
            await IngredientsComponent.ShowAsync(ingredients, token);
            if (token.IsCancellationRequested)
            {
                return;
            }
            await CurrentChestView.SkipAsync();
        }

        /// <summary>
        /// The current view is detached from the placeholder before all chest views are disposed,
        /// and every handler subscribed by this class is removed.
        /// </summary>
        protected override void OnDispose()
        {
            RemoveCurrentChestView();
            IngredientsComponent.Dispose();
            _chestViews.ForEach(c => c.Dispose());
            _skipButtons.ForEach(b => b.Clicked -= OnSkipButtonClicked);
            _summaryComponent.IngredientClicked -= OnIngredientClicked;
            base.OnDispose();
        }

        /// <summary>
        /// Virtual so a subclass can change the initial counter. Here the counter shows
        /// RegularChestsCount and stays hidden for a single chest.
        /// </summary>
        protected virtual void ConfigureChest()
        {
            CurrentChestView.Number = CurrentChestsGroupModel.RegularChestsCount;
            CurrentChestView.NumberIsVisible = CurrentChestsGroupModel.RegularChestsCount > 1;
        }

        private Task ShowFirstChestAsync()
        {
            if (CurrentChestsGroupModel.HasStoreBenefit)
            {
                var chestsGroup = GetStoreBenefit(CurrentChestsGroupModel);
                CurrentChestView.SetupBenefit(chestsGroup);
                return CurrentChestView.ShowBenefitAsync();
            }
            return CurrentChestView.ShowAsync();
        }

        private Task OpenChestAsync(int chestIndex)
        {
            SetupChestNumber(chestIndex);
            // Extra-loot chests use their own open animation; every other chest replays the
            // regular one.
            return CurrentChestsGroupModel.Chests[chestIndex].IsExtraLoot
              ? CurrentChestView.OpenExtraAsync()
              : CurrentChestView.OpenNextAsync();
        }

        private static ChefStoreBenefitModel GetStoreBenefit(ChefChestsGroupModel chestsGroup)
        {
            return chestsGroup.Chests.First(c => c.IsStoreBenefit).StoreBenefit;
        }

        private void OnChestButtonClicked()
        {
            ChestButtonClicked();
        }

        private void OnSkipButtonClicked()
        {
            // Fast mode is set before SkipClicked is raised, so subscribers already see the
            // ingredients component in fast mode.
            IngredientsComponent.ToFastMode();
            SkipClicked();
        }

        private void OnIngredientClicked(ChefPickedIngredientModel model)
        {
            IngredientClicked(model);
        }

        private void HideSkipButton()
        {
            _skipButtons.ForEach(b => b.ToState("skip_fade_anim"));
        }

        private async Task OpenNextChestAsync(int chestIndex, CancellationToken token)
        {
            SetupChestNumber(chestIndex);
            // The chest's ingredients and its open animation run in parallel, and the token is
            // passed to both.
            await Task.WhenAll(IngredientsComponent.ShowAsync(CurrentChestsGroupModel.Chests[chestIndex].Ingredients, token), OpenChestAsync(chestIndex).WithFastCancellationSafe(token));
        }

        private async Task OpenLastChestAsync(CancellationToken token)
        {
            // The skip button and counter are hidden because no chest follows. The view is hidden
            // only after both the ingredients and the open animation finish without cancellation.
            HideSkipButton();
            CurrentChestView.NumberIsVisible = false;
            await Task.WhenAll(ShowLastChestIngredientsAsync(), OpenChestAsync(_chestsMaxIndex));
            if (token.IsCancellationRequested)
            {
                return;
            }
            await CurrentChestView.HideAsync();
            return;

            async Task ShowLastChestIngredientsAsync()
            {
                await IngredientsComponent.ShowAsync(CurrentChestsGroupModel.Chests[_chestsMaxIndex].Ingredients, token);
                if (token.IsCancellationRequested)
                {
                    return;
                }
                await IngredientsComponent.PlayTemplateAnimationsAsync();
            }
        }

        private void SetupChestNumber(int chestIndex)
        {
            // Shows how many regular chests remain after this one. With RegularChestsCount 3,
            // index 0 gives 2 (visible) and index 2 gives 0 (hidden); an index past the regular
            // chests gives a negative number, which also stays hidden.
            int number = CurrentChestsGroupModel.RegularChestsCount - chestIndex - 1;
            CurrentChestView.Number = number;
            CurrentChestView.NumberIsVisible = number > 0;
        }

        private void AddCurrentChestView(int index)
        {
            // The view is chosen by group index, subscribed for button clicks and added to the
            // placeholder. RemoveCurrentChestView undoes these three steps.
            CurrentChestView = _chestViews[index];
            CurrentChestView.ChestButtonClicked += OnChestButtonClicked;
            _chestPlaceholder.AddChild(CurrentChestView);
        }

        private void RemoveCurrentChestView()
        {
            // The null check makes removal repeatable, since both the StartChestsGroup handle and
            // OnDispose call it.
            if (CurrentChestView != null)
            {
                CurrentChestView.ChestButtonClicked -= OnChestButtonClicked;
                _chestPlaceholder.RemoveChild(CurrentChestView);
                CurrentChestView = null;
            }
        }
    }
}
