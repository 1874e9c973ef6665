/*
 * Keeps the view shown at each garden spot position and builds the animations that swap one spot
 * view for another. Each position maps to a placeholder node found at construction and to the
 * current view in Spots. The plant, remove and collect actions add the new view to the
 * placeholder, animate and dispose the old one, and record the new view in Spots only when the
 * sequence reaches that step. Subclasses decide which positions get a view placed directly, and
 * they supply the field-size and appearing animations. A tutorial tooltip listens for input while
 * it shows, and Dispose drops that subscription.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Popup.Garden.LockedItemTooltip;
using BB.Features.Chef.Popup.Garden.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.ModelView;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Garden.Field;

internal abstract class ChefGardenComponentBase : IChefGardenComponent, IDisposable
{
	private readonly InputManager _inputManager;

	private readonly IControlComponentHolder _ingredientReadyTooltipStates;

	private readonly IControlComponentHolder _sounds;

	/// <summary>
	/// Current view per spot position; the action builders read it to find the view to animate
	/// away, then overwrite it with the replacement.
	/// </summary>
	protected readonly Dictionary<int, IContentView> Spots;

	protected readonly Dictionary<int, IChefGardenLockedSpotView> JustUnlockedSpots;

	/// <summary>
	/// Placeholder nodes keyed by spot position. Every method indexes this dictionary directly, so
	/// a position with no placeholder throws KeyNotFoundException.
	/// </summary>
	protected readonly Dictionary<int, ContainerNode> SpotPlaceholders;

	/// <summary>
	/// Tooltip that the next touch event switches to its empty state.
	/// </summary>
	private IControlComponentHolder _currentTutorialTooltip;

	public abstract Task ShowJustUnlockedSpotsAsync();

	public abstract Task PlaySecretSpotsAppearingAsync();

	public abstract void SetFieldSize(IReadOnlyList<ChefGardenSpot> spots);

	public abstract AbstractAction GetReadyAction(IChefGardenReadySpotView readySpotView, ChefGardenReadySpot readySpot);

	protected abstract bool ShouldAddSpotInPlaceholder(int position);

	protected ChefGardenComponentBase(ContainerNode rootNode, InputManager inputManager)
	{
		_inputManager = inputManager;
		Spots = new Dictionary<int, IContentView>();
		JustUnlockedSpots = new Dictionary<int, IChefGardenLockedSpotView>();
		SpotPlaceholders = rootNode.FindIndexed<ContainerNode>("ph_spot_");
		_ingredientReadyTooltipStates = ((AbstractNode)rootNode).FindByIdAndVerify<IControlComponentHolder>("tt_ingredient_ready");
		_sounds = ((AbstractNode)rootNode).FindByIdAndVerify<IControlComponentHolder>("sounds");
	}

	/// <summary>
	/// A view already stored at the position is removed from its placeholder and disposed before
	/// the new one is stored. The new view is always recorded in Spots, but it is attached to the
	/// placeholder only when the subclass allows it for that position.
	/// </summary>
	public void AddSpotView(IContentView spotView, int position)
	{
		if (Spots.TryGetValue(position, out var value))
		{
			SpotPlaceholders[position].RemoveChild(value, ComponentRemoveMode.Dispose);
		}
		Spots[position] = spotView;
		if (ShouldAddSpotInPlaceholder(position))
		{
			SpotPlaceholders[position].AddChild(spotView);
		}
	}

	public AbstractAction GetAnimatePlantedSpotWateringAction(ChefGardenPlantedSpot spot)
	{
		IContentView value;
		IChefGardenPlantedSpotView chefGardenPlantedSpotView;
		// Without a planted view at the position, a zero-length action is returned, so the result
		// can still go into a parallel group.
		return (!Spots.TryGetValue(spot.Position, out value) || (chefGardenPlantedSpotView = value as IChefGardenPlantedSpotView) == null) ? new EmptyIntervalAction(0f) : chefGardenPlantedSpotView.GetWaterAction(spot);
	}

	public void TurnHighlightingOn(ChefGardenSpot spot)
	{
		if (TryGetGlowingSpotView(spot, out var spotView))
		{
			spotView.TurnHighlightingOn();
		}
	}

	public void TurnHighlightingOff(ChefGardenSpot spot)
	{
		if (TryGetGlowingSpotView(spot, out var spotView))
		{
			spotView.TurnHighlightingOff();
		}
	}

	public AbstractAction GetPlantAction(IChefGardenPlantedSpotView plantedSpotView, ChefGardenPlantedSpot plantedSpot)
	{
		// The new view is attached and the old one disposed right away. Spots still points at the
		// old entry until the appear animation finishes and the closing step runs.
		SpotPlaceholders[plantedSpot.Position].AddChild(plantedSpotView);
		if (Spots.TryGetValue(plantedSpot.Position, out var value))
		{
			SpotPlaceholders[plantedSpot.Position].RemoveChild(value, ComponentRemoveMode.Dispose);
		}
		return new Sequence(plantedSpotView.GetAppearAction(), new FuncAction(delegate
		{
			Spots[plantedSpot.Position] = plantedSpotView;
		}, true));
	}

	public AbstractAction GetRemovePlantedAction(IChefGardenEmptySpotView emptySpotView, ChefGardenEmptySpot emptySpot)
	{
		IChefGardenPlantedSpotView plantedSpotView;
		List<AbstractAction> list = new List<AbstractAction>();
		// The empty view is inserted before the existing children, so it is already in the
		// placeholder while the planted view plays its removal.
		SpotPlaceholders[emptySpot.Position].AddChildAsFirst(emptySpotView);
		// Only a planted view gets the removal animation and disposal; any other stored view is
		// just replaced in Spots by the last step.
		if (Spots.TryGetValue(emptySpot.Position, out var value) && (plantedSpotView = value as IChefGardenPlantedSpotView) != null)
		{
			list.Add(plantedSpotView.GetRemoveAction());
			list.Add(new FuncAction(delegate
			{
				SpotPlaceholders[emptySpot.Position].RemoveChild(plantedSpotView, ComponentRemoveMode.Dispose);
			}, true));
		}
		list.Add(new FuncAction(delegate
		{
			Spots[emptySpot.Position] = emptySpotView;
		}, true));
		return new Sequence(list);
	}

	public AbstractAction GetCollectAction(IChefGardenEmptySpotView emptySpotView, ChefGardenEmptySpot emptySpot)
	{
		IChefGardenReadySpotView readySpotView;
		List<AbstractAction> list = new List<AbstractAction>();
		// As with removal, the empty view is inserted first and only a ready view is animated and
		// then disposed.
		SpotPlaceholders[emptySpot.Position].AddChildAsFirst(emptySpotView);
		if (Spots.TryGetValue(emptySpot.Position, out var value) && (readySpotView = value as IChefGardenReadySpotView) != null)
		{
			list.Add(readySpotView.GetCollectAction());
			list.Add(new FuncAction(delegate
			{
				SpotPlaceholders[emptySpot.Position].RemoveChild(readySpotView, ComponentRemoveMode.Dispose);
			}, true));
		}
		list.Add(new FuncAction(delegate
		{
			Spots[emptySpot.Position] = emptySpotView;
		}, true));
		return new Sequence(list);
	}

	public Task ShowSpotLockedTooltipAsync(IChefGardenLockedItemTooltip tooltip, ChefGardenLockedSpot lockedSpot)
	{
		Task result;
		// Positions without a locked view yield an already completed task, so awaiting callers
		// continue at once.
		if (Spots.TryGetValue(lockedSpot.Position, out var value) && value is IChefGardenLockedSpotView chefGardenLockedSpotView)
		{
			result = chefGardenLockedSpotView.ShowTooltipAsync(tooltip);
		}
		else
		{
			Task completedTask = Task.CompletedTask;
			result = completedTask;
		}
		return result;
	}

	public void AddJustUnlockedSpotView(IChefGardenLockedSpotView lockedSpotView, int position)
	{
		// The just-unlocked view is tracked apart from Spots, so the regular spot view at that
		// position stays in place.
		JustUnlockedSpots[position] = lockedSpotView;
		SpotPlaceholders[position].AddChildWithDrawOrder(lockedSpotView, 1);
	}

	/// <summary>
	/// Listens for input only while the show transition runs. A touch during it hides the tooltip
	/// and unsubscribes, and the handler is removed either way once the transition completes.
	/// Removing a handler that is already gone does nothing, so the second unsubscribe has no
	/// effect.
	/// </summary>
	public async void ShowIngredientReadyTooltip()
	{
		_currentTutorialTooltip = _ingredientReadyTooltipStates;
		_inputManager.PropagatingEvent += OnPropagatingEvent;
		await _ingredientReadyTooltipStates.ToStateAsync("show");
		_inputManager.PropagatingEvent -= OnPropagatingEvent;
	}

	public void PlayReadyForPlantSpotSwitchSound()
	{
		_sounds.ToState("seed_menu");
	}

	public void Dispose()
	{
		// Drops the input subscription in case the component is disposed while the tooltip is
		// still showing.
		_inputManager.PropagatingEvent -= OnPropagatingEvent;
	}

	private void OnPropagatingEvent(Event obj)
	{
		// Only touch events hide the tooltip; other propagated events leave it showing.
		if (obj is TouchEvent)
		{
			_currentTutorialTooltip.ToState("empty");
			_inputManager.PropagatingEvent -= OnPropagatingEvent;
		}
	}

	private bool TryGetGlowingSpotView(ChefGardenSpot spot, out IChefGardenGlowingSpotView spotView)
	{
		// A null spot, a missing position or a view that cannot glow each give false, so the
		// highlighting calls then do nothing.
		if (spot != null && Spots.TryGetValue(spot.Position, out var value) && value is IChefGardenGlowingSpotView { } chefGardenGlowingSpotView)
		{
			spotView = chefGardenGlowingSpotView;
			return true;
		}
		spotView = null;
		return false;
	}
}
