/*
 * Sweet shop watering component that combines two boost flags, x2 watering and automatic watering,
 * into the visual states of two state holders, "blitzy_type" and "tap_states". Status updates set
 * a flag and jump straight to the matching resting state. The Play…Async methods set a flag and
 * run a transition on both holders at once, choosing the clip from the other flag. WaterAsync
 * plays the regular or x2 flavouring state.
 */
using System.Threading.Tasks;
using BB.UI;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Helpers;
using static BB.MonosyneExt.NodeExtensions;
using static BB.MonosyneExt.Utils.StateUtils;

namespace BB.Features.Chef.Popup.Garden.Watering
{
    internal class SweetShopGardenWateringComponent : ChefGardenWateringComponentBase
    {
        private readonly IControlComponentHolder _blitzyStates;
        private readonly IControlComponentHolder _tapStates;
        
        /// <summary>
        /// Both flags persist between calls, so each animation or state choice depends on the last
        /// value set for the other boost.
        /// </summary>
        private bool _isX2WateringActive;
        private bool _isAutoWateringActive;

        public SweetShopGardenWateringComponent(ContainerNode rootNode, InputManager inputManager)
            : base(rootNode, inputManager)
        {
            _blitzyStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("blitzy_type");
            _tapStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tap_states");
        }
        
        public override void UpdateWateringMultiplierBoostStatus(bool isActive)
        {
            _isX2WateringActive = isActive;
            UpdateComponent();
        }

        public override async void UpdateAutomaticWateringBoostStatus(bool isActive)
        {
            _isAutoWateringActive = isActive;

            // When the boost turns on, the new state is applied only after the base class's
            // tap-to-watering transition task completes; turning it off applies at once.
            if (isActive)
            {
                await TapToWateringAnimationStateTransitionTask;
            }

            UpdateComponent();
        }

        public override Task PlayAutomaticWateringBoostStartedAnimationAsync()
        {
            _isAutoWateringActive = true;
            
            // Example: with x2 already active, starting auto-watering plays
            // "blitzy_x2_anim_auto_x2" and "tap_x2_anim_auto_x2". Without x2, the regular-to-auto
            // clips play.
            if (!_isX2WateringActive)
                return PlayAnimationAsync("blitzy_regular_anim_auto", "tap_auto_watering_anim");
            
            return PlayAnimationAsync("blitzy_x2_anim_auto_x2", "tap_x2_anim_auto_x2");
        }

        public override Task PlayAutomaticWateringBoostFinishedAnimationAsync()
        {
            _isAutoWateringActive = false;
            
            // Mirrors the start case: the clip returns to the regular or x2 state depending on the
            // x2 flag.
            if (!_isX2WateringActive)
                return PlayAnimationAsync("blitzy_auto_anim_regular", "tap_regular_anim");

            return PlayAnimationAsync("blitzy_auto_x2_anim_x2", "tap_auto_x2_anim_x2");
        }

        public override Task PlayWateringMultiplierBoostStartedAnimationAsync()
        {
            _isX2WateringActive = true;
            
            // With auto-watering active, the x2 start uses the auto-to-auto-x2 clips instead.
            if (!_isAutoWateringActive)
                return PlayAnimationAsync("blitzy_x2_anim", "tap_regular_anim_x2");
            
            return PlayAnimationAsync("blitzy_auto_anim_auto_x2", "tap_auto_anim_auto_x2");
        }

        public override Task PlayWateringMultiplierBoostFinishedAnimationAsync()
        {
            _isX2WateringActive = false;
            
            if (!_isAutoWateringActive)
                return PlayAnimationAsync("blitzy_regular_anim", "tap_x2_anim_regular");
            
            return PlayAnimationAsync("blitzy_auto_x2_anim_auto", "tap_auto_x2_anim_auto");
        }

        public override Task WaterAsync(bool isWateringMultiplierEnabled)
        {
            // Only the blitzy holder changes here; the tap holder keeps its current state.
            return _blitzyStates.ToStateAsync(isWateringMultiplierEnabled ? "blitzy_x2_flavoring" : "blitzy_regular_flavoring");
        }
        
        private void UpdateComponent()
        {
            // The combined state is checked first, and with both flags false the regular states
            // are used.
            if (_isAutoWateringActive && _isX2WateringActive)
            {
                _tapStates.ToState("tap_auto_x2");
                _blitzyStates.ToState("blitzy_auto_x2");
                return;
            }

            if (_isAutoWateringActive)
            {
                _tapStates.ToState("tap_auto_watering");
                _blitzyStates.ToState("blitzy_auto");
                return;
            }

            if (_isX2WateringActive)
            {
                _tapStates.ToState("tap_x2");
                _blitzyStates.ToState("blitzy_x2");
                return;
            }

            _tapStates.ToState("tap_regular");
            _blitzyStates.ToState("blitzy_regular");
        }
        
        private Task PlayAnimationAsync(string blitzyState, string tapState)
        {
            // The returned task completes when both holders have finished their transitions.
            return Task.WhenAll(_blitzyStates.ToStateAsync(blitzyState), _tapStates.ToStateAsync(tapState));
        }
    }
}
