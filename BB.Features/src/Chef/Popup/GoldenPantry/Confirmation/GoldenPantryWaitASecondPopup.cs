/*
 * View for a "wait a second" popup. Its constructor looks up a "popup" control and two buttons by
 * id, and wires each click to an event carrying a fixed click value: pick later raises
 * ConfirmedClicked and pick now raises ChangePicksClicked. ShowAsync and HideAsync move the
 * control to its "show" or "hide" state.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Chef.Popup.GoldenPantry.Confirmation
{
    internal class GoldenPantryWaitASecondPopup : Popup<Unit>, IGoldenPantryWaitASecondPopup
    {
        private readonly IControlComponentHolder _popupControl;

        public GoldenPantryWaitASecondPopup(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _popupControl = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");

            var pickLaterButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_pick_later");
            pickLaterButton.Clicked += () => ConfirmedClicked.Invoke(GoldenPantryClickEvent.PickLaterLastQuestion);

            var pickNowButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_pick_now");
            pickNowButton.Clicked += () => ChangePicksClicked.Invoke(GoldenPantryClickEvent.PickNowLastQuestion);
        }

        /// <summary>
        /// Both events start with an empty handler, so the Invoke calls in the button handlers work
        /// even when nothing has subscribed.
        /// </summary>
        public event Action<GoldenPantryClickEvent> ConfirmedClicked = _ => { };
        public event Action<GoldenPantryClickEvent> ChangePicksClicked = _ => { };

        public Task ShowAsync()
        {
            // The returned task comes from the state change, so callers can await the transition.
            return _popupControl.ToStateAsync("show");
        }

        public Task HideAsync()
        {
            return _popupControl.ToStateAsync("hide");
        }
    }
}
