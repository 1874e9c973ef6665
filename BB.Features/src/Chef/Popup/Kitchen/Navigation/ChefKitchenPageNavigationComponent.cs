/*
 * Turns clicks on the close, back and special buttons into three plain events.
 */
using System;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Kitchen.Navigation {
    internal class ChefKitchenPageNavigationComponent : IChefKitchenPageNavigationComponent {
        public ChefKitchenPageNavigationComponent(ContainerNode rootNode) {
            // The lambdas read the event at click time, so handlers added after construction are
            // still reached.
            rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn").Clicked += () => CloseClicked();
            rootNode.FindByIdAndVerify<AbstractButtonNode>("back_btn").Clicked += () => BackClicked();
            rootNode.FindByIdAndVerify<AbstractButtonNode>("special_btn").Clicked += () => SpecialDishesPopupClicked();
        }

        /// <summary>
        /// Starting each event with an empty handler lets a click raise it with no subscribers
        /// without a null check.
        /// </summary>
        public event Action CloseClicked = () => {};
        public event Action BackClicked = () => {};
        public event Action SpecialDishesPopupClicked = () => {};
    }
}
