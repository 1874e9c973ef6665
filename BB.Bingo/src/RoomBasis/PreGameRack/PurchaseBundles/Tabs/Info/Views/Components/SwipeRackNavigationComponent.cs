/*
 * Navigates the info pages by swipe gestures on the "pages" node and by a row of page dots. One
 * event filter per direction matches SwipeEvents and raises the matching navigation event;
 * enabling or disabling a direction switches that filter on or off. Dot clicks always move one
 * page toward the clicked dot, and SetCurrentDot, driven by the view's PageSet, records which dot
 * is current.
 */
using System;
using System.Linq;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Events;
using Monosyne.Input;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Views.Components {
    internal class SwipeRackNavigationComponent : IInfoRackNavigationComponent {
        private readonly NodeEventCallbackFilter _swipeNextFilter;
        private readonly NodeEventCallbackFilter _swipePreviousFilter;
        private readonly AbstractButtonNode[] _dotButtons;

        /// <summary>
        /// Index of the dot last marked current; dot clicks compare against it to choose a
        /// direction.
        /// </summary>
        private Int32 _current;

        public event Action NavigateNextPage;
        public event Action NavigatePreviousPage;

        public SwipeRackNavigationComponent(ContainerNode rootNode, Int32 pageCount) {
            NavigateNextPage = () => { };
            NavigatePreviousPage = () => { };
            ContainerNode pages = rootNode.FindById<ContainerNode>("pages");

            _swipeNextFilter = new NodeEventCallbackFilter(e => SwipeDirectionCheck(e, SwipeDirection.Next));
            _swipeNextFilter.EventPosted += e => NavigateNextPage();
            pages.EventFilters.Add(_swipeNextFilter);

            _swipePreviousFilter = new NodeEventCallbackFilter(e => SwipeDirectionCheck(e, SwipeDirection.Previous));
            _swipePreviousFilter.EventPosted += e => NavigatePreviousPage();
            pages.EventFilters.Add(_swipePreviousFilter);

            ContainerNode dotsContainer = rootNode.FindById<ContainerNode>("dot_container");
            dotsContainer.Hidden = false;

            BoundsLayoutElementNode[] elements = dotsContainer.FindByIndexFormat<BoundsLayoutElementNode>("dot_{0}").ToArray();
            // Dot slots past the page count are hidden: with 5 slots and 3 pages, slots 3 and 4
            // are hidden.
            for (Int32 i = pageCount; i < elements.Length; i++) {
                elements[i].SetLayoutElementVisibility(false);
            }

            // The buttons are collected from every slot, hidden ones included, so array indices
            // match dot slot indices.
            _dotButtons = elements.Select(d => d.FindById<AbstractButtonNode>("dot_btn")).ToArray();
            for (Int32 i = 0; i < _dotButtons.Length; i++) {
                AbstractButtonNode dot = _dotButtons[i];
                Int32 index = i;
                // A click moves a single step, not straight to the clicked page. From page 0,
                // clicking dot 2 raises NavigateNextPage once, landing on page 1. Clicking the
                // current dot does nothing.
                dot.Clicked += () => {
                    if (index < _current) {
                        NavigatePreviousPage();
                    } else if (index > _current) {
                        NavigateNextPage();
                    }
                };
            }
        }

        /// <summary>
        /// Disabling a direction turns off its swipe filter; dot clicks are not affected.
        /// </summary>
        public void NavigateNextPageEnabled(Boolean enabled) {
            _swipeNextFilter.Active = enabled;
        }

        public void NavigatePreviousPageEnabled(Boolean enabled) {
            _swipePreviousFilter.Active = enabled;
        }

        /// <summary>
        /// An index that matches no dot leaves every dot in "up" and leaves _current unchanged.
        /// </summary>
        public void SetCurrentDot(Int32 pageIndex) {
            for (Int32 i = 0; i < _dotButtons.Length; i++) {
                AbstractButtonNode dot = _dotButtons[i];
                if (i == pageIndex) {
                    _current = i;
                    dot.ToState("current");
                } else {
                    dot.ToState("up");
                }
            }
        }

        private static Boolean SwipeDirectionCheck(Event e, SwipeDirection direction) {
            return e is SwipeEvent swipe && swipe.Direction == direction;
        }
    }
}
