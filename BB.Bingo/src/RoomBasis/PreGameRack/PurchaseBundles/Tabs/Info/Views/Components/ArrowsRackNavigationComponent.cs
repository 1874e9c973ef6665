/*
 * Turns the rack's next and previous arrow buttons into the navigation events the controller
 * listens to, and shows each arrow as enabled or disabled through its button state.
 */
using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.Components;
using BB.Utils;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Views.Components {
    internal class ArrowsRackNavigationComponent : IInfoRackNavigationComponent {
        private readonly ButtonNode _btnNext;
        private readonly ButtonNode _btnPrev;

        /// <summary>
        /// Both events start with a no-op handler, so the click lambdas can raise them without a
        /// null check.
        /// </summary>
        public event Action NavigateNextPage = () => { };
        public event Action NavigatePreviousPage = () => { };

        public ArrowsRackNavigationComponent(ContainerNode rootNode) {
            _btnNext = rootNode.FindById<ButtonNode>("btn_next");
            _btnNext.Clicked += () => NavigateNextPage();

            _btnPrev = rootNode.FindById<ButtonNode>("btn_prev");
            _btnPrev.Clicked += () => NavigatePreviousPage();
        }

        public void NavigateNextPageEnabled(Boolean enabled) {
            SetButtonState(_btnNext, enabled);
        }

        public void NavigatePreviousPageEnabled(Boolean enabled) {
            SetButtonState(_btnPrev, enabled);
        }

        /// <summary>
        /// Switches the button to the "up" state when enabled and to "dis" when disabled.
        /// </summary>
        private static void SetButtonState(ButtonNode button, Boolean enabled) {
            button.ToState(enabled ? "up" : "dis");
        }
    }
}
