/*
 * Drives the watering animation of a garden field by comparing the spot state saved after the
 * previous watering with the field's current spots. WaterAsync works out which spots were planted,
 * which are planted now and which of them have become ready. GetWaterPlantedSpotsActionsAsync
 * orders those spots and gives each an increasing start delay, and
 * GetSpotWateringAnimationActionAsync builds one action per spot. All the actions then run in
 * parallel. Initialize must run before watering because the ordering, row and delay maths read
 * _uiConfig, which it loads. The controller's stop token is checked after each await, and on
 * cancellation the work stops without updating PreviousSpots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.External.Tips.Infrastructure;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Infrastructure.Impression;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Garden.CollectAllButton;
using BB.Features.Chef.Popup.Garden.LockedItemTooltip;
using BB.Features.Chef.Popup.Garden.Models;
using BB.Features.Chef.Popup.Garden.Tutorial;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.Features.ResourceConfig;
using BB.Features.Rewards;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Garden.Field
{
    internal class SweetShopGardenFieldPresenter : ChefGardenFieldPresenterBase
    {
        private readonly ChefSession _chefSession;
        /// <summary>
        /// Treats two spots as equal when their positions match, so Intersect and Except below
        /// compare spots across the old and new field states even when the spot objects differ.
        /// </summary>
        private readonly ChefGardenSpotPositionEqualityComparer _spotPositionEqualityComparer;
        private readonly IResourceConfigLoader _configLoader;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private ChefGardenUiConfig _uiConfig;
        private ISweetShopGardenComponent _component;

        public SweetShopGardenFieldPresenter(
            Func<ContainerNode, ISweetShopGardenComponent> componentFactory,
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
            IChefAnalytics chefAnalytics,
            IChefGardenTutorialDataProvider tutorialDataProvider,
            
            IResourceConfigLoader configLoader,
            IChefResourcesPathResolver chefResourcesPathResolver)
            : base(
                componentFactory,
                collectIngredientComponentFactory,
                tutorialComponentFactory,
                spotsViewFactory,
                eventAggregator,
                chefGardenService,
                overlayFactory,
                rewardsManager,
                showLockedItemTooltipCommand,
                impressionService,
                impressionFactory,
                chefSession,
                tutorialStepsHolder,
                collectAllComponentFactory,
                flyingAllIngredientsComponentFactory,
                createControllerCommand,
                chefTipHolder,
                multiSelectionButtonsComponentFactory, 
                chefAnalytics, 
                tutorialDataProvider)
        {
            _chefSession = chefSession;
            _configLoader = configLoader;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _spotPositionEqualityComparer = new ChefGardenSpotPositionEqualityComparer();
        }

        public override void Initialize(ControllerBase controller, ContainerNode rootNode)
        {
            // The base call has to come first because the cast below reads the Component it
            // creates.
            base.Initialize(controller, rootNode);

            // The cast assumes the field component factory produces an
            // ISweetShopGardenComponent; any other component throws InvalidCastException
            // here.
            _component = (ISweetShopGardenComponent)Component;
            // The UI config is chosen by the current session id and supplies the row size and
            // delays used by every later watering step.
            _uiConfig = _configLoader.GetConfig<ChefGardenUiConfig>(_chefResourcesPathResolver.GetGardenConfigPath(_chefSession.Id));
        }

        public override async Task WaterAsync(IViewContext viewContext)
        {
            // Spots that are ready in the current field state.
            var allReadySpots = Field.Spots.OfType<ChefGardenReadySpot>();
            // Spots from the previous state that were not yet ready; their positions are the
            // candidates for a planted-to-ready switch.
            var plantedSpots = PreviousSpots.Where(s => !(s is ChefGardenReadySpot)).ToList();
            // Intersect yields items from its first sequence, so readySpots holds the current
            // ready spots at positions that were not ready before.
            var readySpots = Enumerable.Intersect(allReadySpots, plantedSpots, _spotPositionEqualityComparer).OfType<ChefGardenReadySpot>().ToList();
            // Previous planted spots whose position no longer holds a planted spot; this includes
            // spots that have just become ready, so they still get a watering animation.
            var newlyPlantedSpots = plantedSpots.Except(Field.Spots.OfType<ChefGardenPlantedSpot>(), _spotPositionEqualityComparer).OfType<ChefGardenPlantedSpot>().ToList();
            // Sorting by position gives the delay pass a stable base order before it applies its
            // own reordering.
            var plantedAndNewlyPlantedSpots = Field.Spots
                .OfType<ChefGardenPlantedSpot>()
                .Concat(newlyPlantedSpots)
                .OrderBy(s => s.Position)
                .ToList();
            var allWateredPlantedSpotsActions =
                await GetWaterPlantedSpotsActionsAsync(plantedAndNewlyPlantedSpots, readySpots, viewContext);

            if (Controller.StopToken.IsCancellationRequested)
            {
                return;
            }

            await new Parallel(allWateredPlantedSpotsActions).StartActionAsync(Canvas.GetFramePulse());

            if (Controller.StopToken.IsCancellationRequested)
            {
                return;
            }

            // Saved only after the animations finish, so a cancelled watering is compared against
            // the same earlier state next time.
            PreviousSpots = Field.Spots;
            UpdateButtons();
        }

        private async Task<AbstractAction[]> GetWaterPlantedSpotsActionsAsync(IReadOnlyCollection<ChefGardenPlantedSpot> spots, IReadOnlyCollection<ChefGardenReadySpot> readySpots, IViewContext viewContext)
        {
            if (!spots.Any()) return new AbstractAction[0];

            // Orders spots with columns 0 and 2 of each row swapped. With SpotsInRowCount 3,
            // positions 1 to 6 are visited as 3, 2, 1, 6, 5, 4.
            var sortedSpots = spots.OrderBy(SwapPosition).ToList();

            var delay = 0; 

            // Each lambda sets delay before its first await, so the delays add up in sorted order.
            // With DelayBetweenSpotsMs 100 and DelayBetweenRowsMs 300, the order 3, 2, 1, 6, 5, 4
            // gets delays 0, 100, 200, 500, 600 and 700.
            var waterActions = await Task.WhenAll(sortedSpots.Select(async (s, i) =>
            {
                if (i == 0) delay = 0;
                else delay += AreInOneRow(s.Position, sortedSpots[i-1].Position) ? _uiConfig.DelayBetweenSpotsMs : _uiConfig.DelayBetweenRowsMs;
                return await GetSpotWateringAnimationActionAsync(s, readySpots, delay, viewContext);
            }));

            if (Controller.StopToken.IsCancellationRequested)
            {
                return new AbstractAction[0];
            }
            
            return waterActions;
        }

        private async Task<AbstractAction> GetSpotWateringAnimationActionAsync(
            ChefGardenPlantedSpot s,
            IReadOnlyCollection<ChefGardenReadySpot> readySpots,
            int delay,
            IViewContext viewContext)
        {
            IContentView ingredientView = null;
            AbstractAction readyToCollectAction;
            
            // Only a spot that is ready now gets the switch-to-ready action and a loaded
            // ingredient view. Other spots get a zero-length action and a null view.
            if (readySpots.Any(r => s.Position == r.Position))
            {
                readyToCollectAction =
                    await GetSwitchToReadyActionAsync(readySpots.FirstOrDefault(r => r.Position == s.Position),
                        viewContext);

                if (Controller.StopToken.IsCancellationRequested)
                {
                    // A zero-length action lets a cancelled spot drop out of the parallel run
                    // without needing a null check.
                    return new EmptyIntervalAction(0f);
                }
                
                var result = await SpotsViewFactory.CreateIngredientViewAsync(s.Seed.Id, viewContext, Controller.StopToken);
                if (Controller.StopToken.IsCancellationRequested || result.IsCancelled)
                {
                    return new EmptyIntervalAction(0f);
                }

                ingredientView = result.Result;
            }
            else
            {
                readyToCollectAction = new EmptyIntervalAction(0f);
            }

            // The spot waits for its staggered delay, plays the watering animation and then plays
            // the ready switch, if it has one.
            var action = new Sequence(new EmptyIntervalAction(delay), _component.GetAnimatePlantedSpotWateringAction(s, ingredientView, Garden.Watering.IsWateringMultiplierEnabled, _uiConfig),
                readyToCollectAction);

            return action;
        }

        private int SwapPosition(ChefGardenPlantedSpot s)
        {
            // Positions are 1-based, so (Position - 1) % SpotsInRowCount is the 0-based column.
            // Columns 0 and 2 trade places, and any other column keeps its position.
            switch ((s.Position - 1) % _uiConfig.SpotsInRowCount)
            {
                case 0:
                    return s.Position + 2;
                case 2:
                    return s.Position - 2;
                default:
                    return s.Position;
            }
        }
        
        private bool AreInOneRow(int p1, int p2)
        {
            return GetSpotRow(p1) == GetSpotRow(p2);
        }

        private int GetSpotRow(int position)
        {
            // Converts a 1-based position to a 0-based row. With 3 spots per row, positions 1 to 3
            // give row 0 and position 4 gives row 1.
            return (position - 1) / _uiConfig.SpotsInRowCount;
        }
    }
}
