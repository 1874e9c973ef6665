/*
 * Looks up three state holders in the watering panel: multiplier, tap and watering. It drives them
 * by state name. The two status setters pick between a pair of static states from a bool. The four
 * Play methods return the state transition tasks so callers can await the boost start and finish
 * animations. Switching the tap to auto watering first waits for any tap animation the base class
 * started, so the new state does not cut that animation off.
 */
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Garden.Watering
{
	internal class ChefGardenWateringComponent : ChefGardenWateringComponentBase
	{
		private readonly IControlComponentHolder _wateringMultiplierStates;
		private readonly IControlComponentHolder _wateringTapStates;
		private readonly IControlComponentHolder _wateringStates;

		public ChefGardenWateringComponent(ContainerNode rootNode, InputManager inputManager)
			: base(rootNode, inputManager)
		{
			_wateringMultiplierStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("blitzy_type");
			// Uses the same "tap_states" id that the base class looks up for its own tap
			// animation.
			_wateringTapStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tap_states");
			_wateringStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("watering_states");
		}

		public override void UpdateWateringMultiplierBoostStatus(bool isActive)
		{
			_wateringMultiplierStates.ToState(isActive ? "blitzy_x2" : "blitzy_regular");
		}

		/// <summary>
		/// The method is async void, so callers cannot await it or observe its exceptions. When
		/// auto watering is turned on, it waits for the task stored by
		/// PlayAutomaticWateringTapAnimation, or the completed task set in the base constructor,
		/// before switching the tap state. Turning auto watering off switches the tap state at
		/// once.
		/// </summary>
		public override async void UpdateAutomaticWateringBoostStatus(bool isActive)
		{
			if (isActive)
			{
				await TapToWateringAnimationStateTransitionTask;
			}

			_wateringTapStates.ToState(isActive ? "tap_auto_watering" : "tap_regular");
		}

		public override Task PlayWateringMultiplierBoostStartedAnimationAsync()
		{
			return _wateringMultiplierStates.ToStateAsync("blitzy_x2_anim");
		}
		
		public override Task PlayWateringMultiplierBoostFinishedAnimationAsync()
		{
			return _wateringMultiplierStates.ToStateAsync("blitzy_regular_anim");
		}

		public override Task PlayAutomaticWateringBoostStartedAnimationAsync()
		{
			return _wateringTapStates.ToStateAsync("tap_auto_watering_anim");
		}

		public override Task PlayAutomaticWateringBoostFinishedAnimationAsync()
		{
			return _wateringTapStates.ToStateAsync("tap_regular_anim");
		}

		public override Task WaterAsync(bool isWateringMultiplierEnabled)
		{
			return _wateringStates.ToStateAsync("watering_go");
		}
	}
}
