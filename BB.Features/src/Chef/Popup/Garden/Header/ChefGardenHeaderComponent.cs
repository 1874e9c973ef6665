/*
 * Drives the garden header that shows a selected/total counter and a one-off bulk-planting
 * tooltip. Show and Hide track visibility in _isShown so the show/hide states are entered only on
 * a real change. The tooltip listens to input events for as long as its show animation runs, and
 * any touch in that time dismisses it.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;

using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Garden.Header
{
    internal class ChefGardenHeaderComponent : IChefGardenHeaderComponent
    {
        private readonly InputManager _inputManager;
        private readonly IControlComponentHolder _headerStates;
        private readonly AbstractTextRendererNode _selectedCountText;
        private readonly IControlComponentHolder _tooltipStates;
        private bool _isShown;

        public ChefGardenHeaderComponent(ContainerNode rootNode, InputManager inputManager)
        {
            _inputManager = inputManager;
            _headerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("header_states");
            _selectedCountText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_selection_counter");
            _tooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tt_select_spots");
        }

        /// <summary>
        /// The counter text is refreshed on every call, for example "2/6", but the "show"
        /// transition plays only the first time after a hide.
        /// </summary>
        public void Show(int selectedCount, int totalCount)
        {
            _selectedCountText.SetText(string.Format("{0}/{1}", selectedCount, totalCount));

            if (_isShown == false)
            {
                _isShown = true;
                _headerStates.ToState("show");
            }
        }

        public void Hide()
        {
            if (_isShown)
            {
                _isShown = false;
                _headerStates.ToState("hide");
            }
        }

        /// <summary>
        /// Async void, so callers cannot await it. The handler is attached before the animation
        /// starts so that a touch during the animation can cut it short, and it is detached once
        /// the animation completes.
        /// </summary>
        public async void ShowBulkPlantingTooltip()
        {
            _inputManager.PropagatingEvent += OnPropagatingEvent;
            
            await _tooltipStates.ToStateAsync("show");

            _inputManager.PropagatingEvent -= OnPropagatingEvent;
        }

        /// <summary>
        /// Any touch moves the tooltip to "empty" and stops listening, so only the first touch is
        /// handled.
        /// </summary>
        private void OnPropagatingEvent(Event e)
        {
            if (e is TouchEvent)
            {
                _tooltipStates.ToState("empty");
                _inputManager.PropagatingEvent -= OnPropagatingEvent;
            }
        }

        /// <summary>
        /// Detaches the handler in case the header is disposed while the tooltip animation is still
        /// running.
        /// </summary>
        public void Dispose() => _inputManager.PropagatingEvent -= OnPropagatingEvent;
    }
}
