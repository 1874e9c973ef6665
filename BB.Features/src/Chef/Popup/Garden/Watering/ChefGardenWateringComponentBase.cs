/*
 * Holds the shared behaviour of the garden water button and its tooltips. The presenter-facing Set
 * methods each first activate or deactivate the button colour and then move the button to one of
 * three face states: water, turn on or timer. CurrentWaterButtonState and _isWaterButtonActive
 * record the last applied values, so repeated calls skip or shorten their animations. While a
 * tooltip is shown, the component subscribes to the input manager's propagating events, and a
 * touch elsewhere hides that tooltip. Subclasses supply the boost and watering animations.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.Utils;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Garden.Watering
{
	internal abstract class ChefGardenWateringComponentBase : IChefGardenWateringComponent
	{
		/// <summary>
		/// Undefined is the initial state, before any Set call has picked a button face.
		/// </summary>
		protected enum WaterButtonState
		{
			Undefined,
			Water,
			TurnOn,
			Timer
		}
		private readonly InputManager _inputManager;

		private readonly AbstractTextRendererNode _wateringTimerTextNode;

		private readonly IControlComponentHolder _buttonStates;
		private readonly IControlComponentHolder _buttonColorStates;
		private readonly IControlComponentHolder _autoWateringTurnOnTooltipStates;
		private readonly IControlComponentHolder _wateringTapStates;

		private readonly IControlComponentHolder _wateringReadyTooltipStates;
		
		
		private readonly AbstractButtonNode _wateringDisabledButton;
		private readonly IControlComponentHolder _wateringDisabledTooltipStates;
		private readonly IControlComponentHolder _waterAgainTooltipStates;

		/// <summary>
		/// Starts with an empty delegate, so the click forwarder can invoke it even when nobody has
		/// subscribed.
		/// </summary>
		public event Action WaterButtonClicked = delegate { };

		/// <summary>
		/// Maps each state to the prefix of its animation state names, which SwitchButtonStateTo
		/// extends with "_hide" or "_show". Undefined maps to an empty prefix.
		/// </summary>
		private readonly Dictionary<WaterButtonState, string> _waterButtonStates = new Dictionary<WaterButtonState, string>()
		{
			{ WaterButtonState.Undefined, string.Empty },
			{ WaterButtonState.Water, "water" },
			{ WaterButtonState.TurnOn, "turn_on" },
			{ WaterButtonState.Timer, "timer" },
		};

		private IControlComponentHolder _shownDisabledTooltip;
		private bool _wateringReadyTooltipShown;
		private bool _isWaterButtonActive;
		private TimeSpan _wateringTimerTime;
		/// <summary>
		/// Set to a completed task in the constructor, so a subclass awaiting it before any tap
		/// animation continues immediately.
		/// </summary>
		protected Task TapToWateringAnimationStateTransitionTask;
		protected WaterButtonState CurrentWaterButtonState;

		protected ChefGardenWateringComponentBase(ContainerNode rootNode, InputManager inputManager)
		{
			_inputManager = inputManager;

			AbstractButtonNode waterButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_water");
			waterButton.Clicked += () => WaterButtonClicked();
			
			_buttonStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("watering");
			_buttonColorStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("water_btn_anim");
			_autoWateringTurnOnTooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("turn_on_tooltip");
			_wateringTimerTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("timer");

			_wateringTapStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tap_states");

			TapToWateringAnimationStateTransitionTask = Task.CompletedTask;

			_wateringReadyTooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tt_ready_water");

			_wateringDisabledButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_mask_water_tooltip");
			_wateringDisabledButton.Clicked += OnWaterButtonDisabledClicked;
			_wateringDisabledTooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("gray_water_nothing");
			_waterAgainTooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("gray_water_again");
		}

		public abstract void UpdateWateringMultiplierBoostStatus(bool isActive);

		public abstract void UpdateAutomaticWateringBoostStatus(bool isActive);

		public abstract Task PlayWateringMultiplierBoostStartedAnimationAsync();

		public abstract Task PlayWateringMultiplierBoostFinishedAnimationAsync();

		public abstract Task PlayAutomaticWateringBoostStartedAnimationAsync();

		public abstract Task PlayAutomaticWateringBoostFinishedAnimationAsync();

		public abstract Task WaterAsync(bool isWateringMultiplierEnabled);

		public void SetWateringAvailable()
		{
			ActivateButton();
			SwitchButtonStateTo(WaterButtonState.Water);
		}

		public void SetWateringUnavailable()
		{
			DeactivateButton();
			SwitchButtonStateTo(WaterButtonState.Water);
		}

		/// <summary>
		/// The extra "change_timer" state plays only when the timer face is already shown and the
		/// stored time is zero. That time is zero until SetTimeBeforeWatering sets it, or after it
		/// is set to zero. A first switch into the timer face therefore does not play
		/// "change_timer".
		/// </summary>
		public void SetWateringCountDown()
		{
			if (CurrentWaterButtonState == WaterButtonState.Timer && _wateringTimerTime == TimeSpan.Zero)
			{
				_buttonStates.ToState("change_timer");
			}

			DeactivateButton();
			SwitchButtonStateTo(WaterButtonState.Timer);
		}

		public void SetAutoWateringManualTurningOnAvailable()
		{
			// The check runs before ActivateButton and SwitchButtonStateTo update the state, so
			// the tooltip appears only on entering an active turn-on face, not on repeated calls.
			if (!_isWaterButtonActive || CurrentWaterButtonState != WaterButtonState.TurnOn)
			{
				_autoWateringTurnOnTooltipStates.ToState("show");
			}

			ActivateButton();
			SwitchButtonStateTo(WaterButtonState.TurnOn);
		}

		public void SetAutoWateringManualTurningOnUnavailable()
		{
			DeactivateButton();
			SwitchButtonStateTo(WaterButtonState.TurnOn);
		}

		public void SetTimeBeforeWatering(TimeSpan timeSpan)
		{
			_wateringTimerTime = timeSpan;
			string timerText = TimeFormatter.ToCountdown(timeSpan);

			_wateringTimerTextNode.SetText(timerText);
		}

		/// <summary>
		/// The method is async void, so the caller does not wait for the tooltip. The subscription
		/// lets a touch hide the tooltip early. The flag is cleared and the handler removed again
		/// when the show transition completes.
		/// </summary>
		public async void ShowWateringReadyTooltip()
		{
			_inputManager.PropagatingEvent += OnPropagatingEvent;

			_wateringReadyTooltipShown = true;
			await _wateringReadyTooltipStates.ToStateAsync("show");
			_wateringReadyTooltipShown = false;

			_inputManager.PropagatingEvent -= OnPropagatingEvent;
		}

		public void PlayAutomaticWateringTapAnimation()
		{
			// Stores the transition task without awaiting it. The subclass awaits it before
			// switching the tap to its auto-watering state.
			TapToWateringAnimationStateTransitionTask = _wateringTapStates.ToStateAsync("tap_auto_watering_anim_go");
		}

		public virtual void Dispose()
		{
			_inputManager.PropagatingEvent -= OnPropagatingEvent;
		}
		
		#region Watering button lifetime
		/// <summary>
		/// Events that are not touch events are ignored. Any touch dismisses the ready tooltip. The
		/// disabled-button tooltip is hidden only when the touch falls outside the disabled
		/// button's area, because a touch on that button is handled by
		/// OnWaterButtonDisabledClicked.
		/// </summary>
		private void OnPropagatingEvent(Event @event)
		{
			var touchEvent = @event as TouchEvent;

			if (touchEvent == null)
			{
				return;
			}

			if (_wateringReadyTooltipShown)
			{
				_wateringReadyTooltipStates.ToState("empty");
				_inputManager.PropagatingEvent -= OnPropagatingEvent;
				_wateringReadyTooltipShown = false;
			}

			if (_shownDisabledTooltip != null && !_wateringDisabledButton.IsInPoint(touchEvent.Touch.Location))
			{
				_shownDisabledTooltip.ToState("hide");
				_inputManager.PropagatingEvent -= OnPropagatingEvent;
				_shownDisabledTooltip = null;
			}
		}

		/// <summary>
		/// CurrentWaterButtonState is updated before the hide animation is awaited, so calls made
		/// during the animation already compare against the new state. For example, going from
		/// Water to Timer plays "water_hide" and then "timer_show". On the first switch out of
		/// Undefined, "_hide" plays, and then the bare state name, such as "water", with no
		/// "_show".
		/// </summary>
		private async void SwitchButtonStateTo(WaterButtonState newState)
		{
			if (CurrentWaterButtonState == newState)
			{
				return;
			}

			WaterButtonState previousState = CurrentWaterButtonState;
			CurrentWaterButtonState = newState;

			await _buttonStates.ToStateSafeAsync(_waterButtonStates[previousState] + "_hide");

			_buttonStates.ToState(previousState == WaterButtonState.Undefined
				? _waterButtonStates[newState]
				: _waterButtonStates[newState] + "_show");
		}

		/// <summary>
		/// The animated "gray_to_green" plays only when a face is already shown and the button was
		/// inactive. Otherwise the colour snaps to "active". Callers run this before
		/// SwitchButtonStateTo, so on the very first Set call the state is still Undefined and the
		/// colour snaps.
		/// </summary>
		private void ActivateButton()
		{
			_buttonColorStates.ToState(CurrentWaterButtonState != WaterButtonState.Undefined && !_isWaterButtonActive
				? "gray_to_green"
				: "active");

			_isWaterButtonActive = true;
		}

		/// <summary>
		/// This mirrors ActivateButton: "green_to_gray" plays only when a face was shown and the
		/// button was active, and otherwise the colour snaps to "inactive".
		/// </summary>
		private void DeactivateButton()
		{
			_buttonColorStates.ToState(CurrentWaterButtonState != WaterButtonState.Undefined && _isWaterButtonActive
				? "green_to_gray"
				: "inactive");

			_isWaterButtonActive = false;
		}

		/// <summary>
		/// A click while a tooltip is showing is ignored. The water and turn-on faces show the
		/// "gray_water_nothing" tooltip, the timer face shows "gray_water_again", and Undefined
		/// shows nothing.
		/// </summary>
		private async void OnWaterButtonDisabledClicked()
		{
			if (_shownDisabledTooltip != null)
			{
				return;
			}

			if (CurrentWaterButtonState.In(WaterButtonState.Water, WaterButtonState.TurnOn))
			{
				await ShowTooltipAsync(_wateringDisabledTooltipStates);
			}
			else if (CurrentWaterButtonState.In(WaterButtonState.Timer))
			{
				await ShowTooltipAsync(_waterAgainTooltipStates);
			}
		}

		/// <summary>
		/// The field is set before the show transition is awaited, so further clicks are ignored
		/// until it completes. A touch outside the button may hide and clear the tooltip earlier
		/// through OnPropagatingEvent.
		/// </summary>
		private async Task ShowTooltipAsync(IControlComponentHolder tooltip)
		{
			_shownDisabledTooltip = tooltip;
			_inputManager.PropagatingEvent += OnPropagatingEvent;
			await _shownDisabledTooltip.ToStateAsync("show");
			_inputManager.PropagatingEvent -= OnPropagatingEvent;
			_shownDisabledTooltip = null;
		} 
		#endregion
	}
}
