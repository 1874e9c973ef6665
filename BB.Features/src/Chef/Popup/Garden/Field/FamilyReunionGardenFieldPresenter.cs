/*
 * Extends the garden field presenter with bulk planting buttons and tutorial tooltips. Initialize
 * builds the multi-selection buttons and tutorial components from the root node. SetupFieldAsync
 * then subscribes to the buttons, and Dispose unsubscribes and disposes the tutorial component
 * before the base. The selection callbacks keep a running count of selected empty spots, which
 * UpdateButtons uses to choose between the multi-selection buttons and the base buttons. Tutorial
 * decisions come from the shared tutorial data provider, and button clicks become analytics calls
 * and event aggregator requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.External.Tips.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Infrastructure.Impression;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Garden.CollectAllButton;
using BB.Features.Chef.Popup.Garden.LockedItemTooltip;
using BB.Features.Chef.Popup.Garden.Models;
using BB.Features.Chef.Popup.Garden.Tutorial;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.Features.Chef.Popup.Tutorial.Infrastructure.TutorialViewInformers;
using BB.Features.Rewards;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Garden.Field
{
    internal class FamilyReunionGardenFieldPresenter : ChefGardenFieldPresenter
    {
        private readonly Func<ContainerNode, IChefGardenFieldTutorialComponent> _tutorialComponentFactory;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly Func<ContainerNode, IChefMultiSelectionButtonsComponent> _multiSelectionButtonsComponentFactory;
        private readonly IChefAnalytics _chefAnalytics;
        /// <summary>
        /// Shared per page scope; every tutorial decision in this class is read from it.
        /// </summary>
        private readonly IChefGardenTutorialDataProvider _tutorialDataProvider;
        private readonly ChefSession _chefSession;

        private IChefMultiSelectionButtonsComponent _multiSelectionButtonsComponent;
        /// <summary>
        /// Number of empty spots currently selected. The selection callbacks raise and lower it,
        /// and it is reset to zero when all spots are unselected.
        /// </summary>
        private int _selectedSpotsCount;
        private IChefGardenFieldTutorialComponent _tutorialComponent;

        public FamilyReunionGardenFieldPresenter(
            Func<ContainerNode, IChefGardenComponent> componentFactory,
            Func<ContainerNode, IChefGardenFlyingIngredientComponent> collectIngredientComponentFactory,
            Func<ContainerNode, IChefGardenFieldTutorialComponent> tutorialComponentFactory,
            IChefGardenSpotsViewFactory spotsViewFactory,
            ChefEventAggregator eventAggregator,
            IChefGardenService chefGardenService,
            IOverlayFactory overlayFactory,
            IRewardsManager rewardsManager,
            IShowChefGardenLockedItemTooltipCommand showLockedItemTooltipCommand,
            IChefImpressionService impressionService,
            IChefImpressionFactory impressionFactory,
            ChefSession chefSession,
            IChefTutorialStepsHolder tutorialStepsHolder,
            Func<ContainerNode, IChefGardenCollectAllButtonComponent> collectAllComponentFactory,
            Func<ContainerNode, IChefGardenFlyingAllIngredientsComponent> flyingAllIngredientsComponentFactory,
            ICreateControllerCommand createControllerCommand,
            IChefTipHolder chefTipHolder,
            Func<ContainerNode, IChefMultiSelectionButtonsComponent> multiSelectionButtonsComponentFactory,
            IChefGardenFieldTutorialViewInformer viewInformer,
            IChefAnalytics chefAnalytics,
            IChefGardenTutorialDataProvider tutorialDataProvider) :
            base(componentFactory, collectIngredientComponentFactory, spotsViewFactory, eventAggregator, chefGardenService, overlayFactory, rewardsManager, showLockedItemTooltipCommand, impressionService, impressionFactory, chefSession, tutorialStepsHolder, collectAllComponentFactory, flyingAllIngredientsComponentFactory, createControllerCommand, chefTipHolder, viewInformer)
        {
            _tutorialComponentFactory = tutorialComponentFactory;
            _eventAggregator = eventAggregator;
            _chefSession = chefSession;
            _multiSelectionButtonsComponentFactory = multiSelectionButtonsComponentFactory;
            _chefAnalytics = chefAnalytics;
            _tutorialDataProvider = tutorialDataProvider;
        }

        public override void Initialize(ControllerBase controller, ContainerNode rootNode)
        {
            base.Initialize(controller, rootNode);
            // Both components are created here, so Initialize must run before SetupFieldAsync,
            // Dispose or any tooltip method uses them.
            _multiSelectionButtonsComponent = _multiSelectionButtonsComponentFactory(rootNode);
            _tutorialComponent = _tutorialComponentFactory(rootNode);
        }

        public override Task SetupFieldAsync(ChefGarden garden, IViewContext viewContext, CancellationToken token)
        {
            // Handlers are attached here rather than in Initialize, and Dispose detaches the same
            // two.
            _multiSelectionButtonsComponent.SelectAllButtonClicked += OnSelectAllButtonClicked;
            _multiSelectionButtonsComponent.DoneButtonClicked += OnDoneButtonClicked;
            return base.SetupFieldAsync(garden, viewContext, token);
        }

        public override void Dispose()
        {
            _multiSelectionButtonsComponent.SelectAllButtonClicked -= OnSelectAllButtonClicked;
            _multiSelectionButtonsComponent.DoneButtonClicked -= OnDoneButtonClicked;
            // The tutorial component is disposed here; the multi-selection component is only
            // unsubscribed.
            _tutorialComponent.Dispose();
            base.Dispose();
        }

        public override void ShowPlantTooltipIfNeeded()
        {
            // The first-plant tooltip wins over the plant-again tooltip. When neither applies
            // nothing is hidden; OnEmptySpotSelected does the hiding instead.
            if (_tutorialDataProvider.ShouldShowFirstPlantTooltip)
            {
                _tutorialComponent.ShowPlantFirstSeedTooltip();
                return;
            }

            if (_tutorialDataProvider.ShouldShowPlantAgainTooltip)
            {
                _tutorialComponent.ShowPlantAgainTooltip();
            }
        }

        public override void ShowIngredientReadyTooltipIfNeeded()
        {
            // Unlike the plant tooltips, this one is hidden whenever the provider says it should
            // not show.
            if (_tutorialDataProvider.ShouldShowIngredientReadyTooltip)
            {
                _tutorialComponent.ShowIngredientReadyTooltip();
                return;
            }

            _tutorialComponent.HideIngredientReadyTooltip();
        }

        protected override void OnEmptySpotSelected(ChefGardenEmptySpot spot)
        {
            base.OnEmptySpotSelected(spot);
            // The count is updated before UpdateButtons reads it. Both plant tooltips are hidden
            // as soon as any spot is picked.
            _selectedSpotsCount++;
            UpdateButtons();
            _tutorialComponent.HidePlantFirstSeedTooltip();
            _tutorialComponent.HidePlantAgainTooltip();
        }

        protected override void OnEmptySpotUnselected(ChefGardenEmptySpot spot)
        {
            base.OnEmptySpotUnselected(spot);
            _selectedSpotsCount--;
            UpdateButtons();
            // Re-evaluated on every unselect. Whether a tooltip returns depends only on the
            // provider, not on how many spots remain selected.
            ShowPlantTooltipIfNeeded();
        }

        protected override void OnAllEmptySpotsUnselected(IEnumerable<ChefGardenEmptySpot> spots)
        {
            base.OnAllEmptySpotsUnselected(spots);
            _selectedSpotsCount = 0;
            UpdateButtons();
            ShowPlantTooltipIfNeeded();
        }

        protected override void UpdateButtons()
        {
            // Example: with multi-selection available and 5 empty spots, selecting 2 calls Show on
            // the multi-selection buttons, and selecting all 5 hides the select-all button
            // instead. With 0 selected, the multi-selection buttons are hidden and the base
            // decides the rest. While any spot is selected, the collect-all button stays hidden.
            if (Field.IsMultiSelectionAvailable && _selectedSpotsCount > 0)
            {
                CollectAllButtonComponent.Hide();
                // Count() walks EmptySpots on each call; an equal count is taken to mean every
                // empty spot is selected.
                if (_selectedSpotsCount == Field.EmptySpots.Count())
                {
                    _multiSelectionButtonsComponent.HideSelectAllButton();
                }
                else
                {
                    _multiSelectionButtonsComponent.Show();
                }

                return;
            }

            _multiSelectionButtonsComponent.Hide();
            base.UpdateButtons();
        }

        protected override void OnLockedSpotViewClicked(ChefGardenLockedSpot spot)
        {
            // Locked spots react only when no tutorial is running; during the tutorial the click
            // is ignored.
            if (_tutorialDataProvider.TutorialState == FamilyReunionGardenTutorialState.None)
            {
                base.OnLockedSpotViewClicked(spot);
            }
        }

        private void OnSelectAllButtonClicked()
        {
            _chefAnalytics.SendBulkPlantSelectAllClicked(_chefSession.Id);
            // The select-all request is raised first, then the same planting request the done
            // button raises.
            _eventAggregator.SelectAllEmptySpotsRequested.Raise();
            _eventAggregator.SpotPlantingRequested.Raise();
        }

        private void OnDoneButtonClicked()
        {
            // Sends its own analytics event and raises only the planting request, leaving the
            // current selection as it is.
            _chefAnalytics.SendBulkPlantDoneClicked(_chefSession.Id);
            _eventAggregator.SpotPlantingRequested.Raise();
        }
    }
}
