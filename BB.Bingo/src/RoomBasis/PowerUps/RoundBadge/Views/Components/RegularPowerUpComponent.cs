/*
 * Drives the cooldown visuals of a round badge: it sets the value of the cooling progress bar and
 * switches progress, power-up and text nodes into their cooling-down states. It looks up the same
 * "progress_states", "power_up_states" and "text" ids that PowerUpComponent uses.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomBasis.PowerUps.RoundBadge.Views.Components
{
    internal class RegularPowerUpComponent : IRegularPowerUpComponent
    {
        private readonly ProgressBarNode _progressCooling;
        private readonly IControlComponentHolder _progressStates;
        private readonly IControlComponentHolder _powerupStates;
        private readonly IControlComponentHolder _textStates;

        public RegularPowerUpComponent(AbstractNode rootNode)
        {
            _progressCooling = rootNode.FindByIdAndVerify<ProgressBarNode>("progress_cooling");
            _progressStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("progress_states");
            _powerupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("power_up_states");
            _textStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("text");
        }

        public void SetCoolingDownProgressValue(float value)
        {
            _progressCooling.Numeric.Value = value;
        }

        /// <summary>
        /// Moving the power-up to "default" stops any ready "blink". The progress state switches
        /// from charging to cooling, so the cooling bar is the one shown.
        /// </summary>
        public void ToCoolingDownState()
        {
            _progressStates.ToState("cooling");
            _powerupStates.ToState("default");
            _textStates.ToState("cooling_down");
        }
    }
}
