/*
 * Tooltip for a locked garden item. SetMessage and SetType fill in the text and choose the
 * "category" or "set" look. ShowAsync then attaches the content to a placeholder, plays the "show"
 * state and detaches afterwards. While shown, it listens to propagating input: a touch or wheel
 * event cancels the showing, and a touch inside the given button is also accepted. Remove checks
 * the parent before detaching, so OnDispose can call it again after ShowAsync already has.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.Utils;
using Core.Utils;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Garden.LockedItemTooltip
{
    internal class ChefGardenLockedItemTooltip : UiControl, IChefGardenLockedItemTooltip
    {
        private readonly InputManager _inputManager;
        private readonly AbstractTextRendererNode _tooltipMessage;
        private readonly Monosyne.Scene.Components.IControlComponentHolder _tooltipStates;
        /// <summary>
        /// Cancelled from OnPropagatingEvent to end the show early. ShowAsync awaits with its
        /// Token.
        /// </summary>
        private readonly RepeatableCancellationTokenSource _tooltipShowingCts;
        private readonly Monosyne.Scene.Components.IControlComponentHolder _tooltipTypeStates;
        /// <summary>
        /// Non-null only between Add and Remove.
        /// </summary>
        private AbstractButtonNode _buttonForAcceptTouches;

        public ChefGardenLockedItemTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager) : base(rootNode, contentManager)
        {
            _inputManager = inputManager;
            _tooltipMessage = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("category_set_name");
            _tooltipStates = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("tooltip_states");
            _tooltipTypeStates = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("tooltip_type");
            _tooltipShowingCts = new RepeatableCancellationTokenSource();
        }

        public void SetMessage(string message)
        {
            _tooltipMessage.SetText(message);
        }

        public void SetType(bool isCategory)
        {
            _tooltipTypeStates.ToState(isCategory ? "category" : "set");
        }

        public async Task ShowAsync(ContainerNode placeholder, AbstractButtonNode buttonForAcceptTouches)
        {
            Add(placeholder, buttonForAcceptTouches);
            // Input-driven cancellation through _tooltipShowingCts is how this wait ends before
            // the "show" state finishes.
            await _tooltipStates.ToStateAsync("show").WithFastCancellationSafe(_tooltipShowingCts.Token);
            Remove();
        }

        protected override void OnDispose()
        {
            // Unsubscribing and detaching come before disposing the token source, so no later
            // input event reaches a disposed source.
            Remove();
            _tooltipShowingCts.Dispose();
            base.OnDispose();
        }

        /// <summary>
        /// Invoked for each propagating input event while the tooltip is subscribed.
        /// </summary>
        private void OnPropagatingEvent(Event e)
        {
            switch (e)
            {
                case AbstractTouchEvent touchEvent:
                    // Only touches inside the button are accepted, but a touch anywhere still
                    // cancels the showing below.
                    if (_buttonForAcceptTouches.IsInPoint(touchEvent.Touch.Location))
                    {
                        touchEvent.Accept();
                    }

                    _tooltipShowingCts.Cancel();
                    break;

                // Wheel scrolling also ends the tooltip, without accepting the event.
                case WheelEvent _:
                    _tooltipShowingCts.Cancel();
                    break;
            }
        }

        private void Add(ContainerNode placeholder, AbstractButtonNode buttonForAcceptTouches)
        {
            _buttonForAcceptTouches = buttonForAcceptTouches;
            placeholder.AddChild(Content);
            // Subscribing last means events arrive only after the button reference and content are
            // in place.
            _inputManager.PropagatingEvent += OnPropagatingEvent;
        }

        private void Remove()
        {
            // Unsubscribing happens before the button is cleared, so OnPropagatingEvent never
            // reads a null _buttonForAcceptTouches.
            _inputManager.PropagatingEvent -= OnPropagatingEvent;
            _buttonForAcceptTouches = null;
            // The parent check lets Remove run both after ShowAsync and again from OnDispose.
            if (Content.Parent != null)
            {
                Content.RemoveFromParent();
            }
        }
    }
}
