/*
 * Runs the watering animation for the garden field. Every planted spot plays its watering effect
 * while spots that have just turned ready switch to their ready view, with both groups running in
 * parallel on the canvas frame pulse. The previous snapshot of spots decides which ready spots are
 * new. That snapshot is refreshed only after the animations finish without the controller being
 * stopped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
using BB.Features.Rewards;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.V3;
using Parallel = Monosyne.Actions.Parallel;

namespace BB.Features.Chef.Popup.Garden.Field;

internal class ChefGardenFieldPresenter : ChefGardenFieldPresenterBase
{
	/// <summary>
	/// Used to pair current spots with previous ones when finding the spots that became ready.
	/// </summary>
	private readonly ChefGardenSpotPositionEqualityComparer _spotPositionEqualityComparer;

	public ChefGardenFieldPresenter(Func<ContainerNode, IChefGardenComponent> componentFactory, Func<ContainerNode, IChefGardenFlyingIngredientComponent> collectIngredientComponentFactory, Func<ContainerNode, IChefGardenFieldTutorialComponent> tutorialComponentFactory, IChefGardenSpotsViewFactory spotsViewFactory, ChefEventAggregator eventAggregator, IChefGardenService chefGardenService, IOverlayFactory overlayFactory, IRewardsManager rewardsManager, IShowChefGardenLockedItemTooltipCommand showLockedItemTooltipCommand, IChefImpressionService impressionService, IChefImpressionFactory impressionFactory, ChefSession chefSession, IChefTutorialStepsHolder tutorialStepsHolder, Func<ContainerNode, IChefGardenCollectAllButtonComponent> collectAllComponentFactory, Func<ContainerNode, IChefGardenFlyingAllIngredientsComponent> flyingAllIngredientsComponentFactory, ICreateControllerCommand createControllerCommand, IChefTipHolder chefTipHolder, Func<ContainerNode, IChefMultiSelectionButtonsComponent> multiSelectionButtonsComponentFactory, IChefAnalytics chefAnalytics, IChefGardenTutorialDataProvider tutorialDataProvider)
		: base(componentFactory, collectIngredientComponentFactory, tutorialComponentFactory, spotsViewFactory, eventAggregator, chefGardenService, overlayFactory, rewardsManager, showLockedItemTooltipCommand, impressionService, impressionFactory, chefSession, tutorialStepsHolder, collectAllComponentFactory, flyingAllIngredientsComponentFactory, createControllerCommand, chefTipHolder, multiSelectionButtonsComponentFactory, chefAnalytics, tutorialDataProvider)
	{
		_spotPositionEqualityComparer = new ChefGardenSpotPositionEqualityComparer();
	}

	public override async Task WaterAsync(IViewContext viewContext)
	{
		// Watering actions are built for all planted spots now in the field; a position without a
		// planted view contributes a zero-length action.
		AbstractAction[] updatePlantedSpotsActions = Field.Spots.OfType<ChefGardenPlantedSpot>().SelectArray(delegate(ChefGardenPlantedSpot s)
		{
			return Component.GetAnimatePlantedSpotWateringAction(s);
		});
		IEnumerable<ChefGardenReadySpot> enumerable = Field.Spots.OfType<ChefGardenReadySpot>();
		// Ready spots are dropped from the previous snapshot, so the intersection below keeps only
		// spots that were not ready before. For example, a spot planted at position 3 last time
		// and ready now is switched, while a spot ready both times is left alone.
		List<ChefGardenSpot> list = PreviousSpots.Where((ChefGardenSpot s) => !(s is ChefGardenReadySpot)).ToList();
		// The switch actions are prepared concurrently and awaited together before anything plays.
		AbstractAction[] array = await Task.WhenAll(from s in BB.Utils.EnumerableExtensions.Intersect<ChefGardenSpot>(enumerable, list, _spotPositionEqualityComparer).OfType<ChefGardenReadySpot>()
			select GetSwitchToReadyActionAsync(s, viewContext));
		// If the controller was stopped during preparation, nothing plays and the snapshot stays
		// as it was.
		if (Controller.StopToken.IsCancellationRequested)
		{
			return;
		}
		IFramePulse framePulse = Canvas.GetFramePulse();
		// Both groups share one frame pulse, and the method waits until the longer of the two
		// finishes.
		await Task.WhenAll(new Task[2]
		{
			new Parallel(updatePlantedSpotsActions).StartActionAsync(framePulse),
			new Parallel(array).StartActionAsync(framePulse)
		});
		// The snapshot is updated only after a full run, so the next watering compares against the
		// state just shown.
		if (!Controller.StopToken.IsCancellationRequested)
		{
			PreviousSpots = Field.Spots;
			UpdateButtons();
		}
	}
}
