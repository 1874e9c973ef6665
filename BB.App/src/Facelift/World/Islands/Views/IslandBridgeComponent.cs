/*
 * Wraps a scene subtree holding a bridge, its button and a locked-city tooltip, and drives each
 * through named states. The constructor looks up the four nodes by id and forwards button clicks
 * to Clicked. Each bridge method switches the bridge state and sets the button's Disabled flag
 * along with it, so only SetRaisedClickable leaves the button enabled. ShowTooltip fills in the
 * city name and plays "appear", but only from the "empty" state.
 */
using System;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;


namespace BB.App.Facelift.World.Islands.Views
{
    internal class IslandBridgeComponent : IIslandBridgeComponent
    {
        private readonly ControlNode _bridgeControl;
        private readonly ControlNode _tooltipControl;
        private readonly AbstractTextRendererNode _tooltipText;
        private readonly AbstractButtonNode _button;
        
        
        public IslandBridgeComponent(AbstractNode content)
        {
            _bridgeControl = content.FindByIdAndVerify<ControlNode>("bridge_stm");
            _tooltipControl = content.FindByIdAndVerify<ControlNode>("locked_tooltip_stm");
            _tooltipText = content.FindByIdAndVerify<AbstractTextRendererNode>("city_name_tooltip");
            _button = content.FindByIdAndVerify<AbstractButtonNode>("bridge_btn");
            _button.Clicked += () => Clicked();
        }

        /// <summary>
        /// Starts as an empty delegate so the button handler can raise it with no subscribers.
        /// </summary>
        public event Action Clicked = () => {};

        public void ShowTooltip(string cityName)
        {
            // A call while the tooltip is already appearing or shown is ignored, so its text is
            // not replaced mid-animation.
            if (_tooltipControl.InState("empty"))
            {
                _tooltipText.SetText(cityName);
                _tooltipControl.ToState("appear");
            }
        }

        public async Task LowerAsync()
        {
            _button.Disabled = true;
            await _bridgeControl.ToStateAsync("anim_up_to_down");
        }
        
        
        public void Lower()
        {
            _button.Disabled = true;
            _bridgeControl.ToState("anim_up_to_down");
        }


        public void SetRaisedClickable()
        {
            SetRaised();
            _button.Disabled = false;
        }


        public void SetRaisedUnClickable()
        {
            SetRaised();
            _button.Disabled = true;
        }


        public void SetLowered()
        {
            // Skipping the switch while "anim_up_to_down" is running lets a lowering started by
            // Lower or LowerAsync finish instead of snapping to "idle_down".
            if (!_bridgeControl.InState("anim_up_to_down"))
            {
                _bridgeControl.ToState("idle_down");
            }
            
            _button.Disabled = true;
        }
        

        private void SetRaised()
        {
            _bridgeControl.ToState("idle_up");
        }
    }
}
