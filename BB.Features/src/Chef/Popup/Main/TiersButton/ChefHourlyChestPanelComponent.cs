/*
 * Wraps the hourly chest panel of a tier button. The constructor looks up the chest button, two
 * state holders and the timer text under "tier_scaling_container" once. After that, the methods
 * only switch those holders or set the text. The panel's show and hide go through a bool guard, so
 * repeated calls do not replay the transition. The chest button switches between a countdown state
 * and a collect state. Clicks on the button are raised again as ChestClicked. BlockEvents returns
 * a disposable that turns the button's events back on.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Threading.Tasks;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Utils;

namespace BB.Features.Chef.Popup.Main.TiersButton
{
    internal class ChefHourlyChestPanelComponent : IChefHourlyChestPanelComponent
    {
        private readonly AbstractButtonNode _chestButton;
        private readonly IControlComponentHolder _chestButtonStates;
        private readonly IControlComponentHolder _panelStates;
        private readonly AbstractTextRendererNode _timerText;

        /// <summary>
        /// Holds the last requested panel state, so ShowAsync and Hide run their transition only on
        /// a change. It starts false, so a Hide before any ShowAsync does nothing.
        /// </summary>
        private bool _panelShown;

        /// <summary>
        /// Starts as an empty delegate, so the forwarding lambda in the constructor can invoke it
        /// without a null check.
        /// </summary>
        public event Action ChestClicked = () => { };

        public ChefHourlyChestPanelComponent(ContainerNode rootNode)
        {
            var scalingContainerNode = rootNode.FindByIdAndVerify<AbstractNode>("tier_scaling_container");
            _chestButton = scalingContainerNode.FindByIdAndVerify<AbstractButtonNode>("chest_btn_tier");
            _chestButtonStates = scalingContainerNode.FindByIdAndVerify<IControlComponentHolder>("chest_collect_states");
            _panelStates = scalingContainerNode.FindByIdAndVerify<IControlComponentHolder>("tier_chest_panel");
            _timerText = scalingContainerNode.FindByIdAndVerify<AbstractTextRendererNode>("timer_amount");

            _chestButton.Clicked += () => ChestClicked();
        }

        public Task ShowAsync()
        {
            if (!_panelShown)
            {
                // The flag is set before the transition finishes. A second ShowAsync during the
                // animation therefore returns a completed task and does not restart it.
                _panelShown = true;
                return _panelStates.ToStateAsync("show");
            }

            return Task.CompletedTask;
        }

        public void Hide()
        {
            if (_panelShown)
            {
                _panelShown = false;
                _panelStates.ToState("hide");
            }
        }

        public void ShowTimer()
        {
            _chestButtonStates.ToState("timer");
        }

        public void ShowChest()
        {
            _chestButtonStates.ToState("collect_btn");
        }

        public void SetTimerText(TimeSpan timeSpan)
        {
            _timerText.SetText(timeSpan.ToCountdown());
        }
        
        public IDisposable BlockEvents()
        {
            _chestButton.BlockEvents = true;
            // Disposing the result sets BlockEvents back to false. Nested calls are not counted,
            // so the first dispose unblocks the button for all of them.
            return new DisposableSource(() => _chestButton.BlockEvents = false);
        }
    }
}
