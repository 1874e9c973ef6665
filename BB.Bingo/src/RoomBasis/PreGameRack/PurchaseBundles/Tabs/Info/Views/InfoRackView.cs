/*
 * Hosts info pages in two slots, a primary page_0 and a secondary page_1, under a "pages" control
 * whose states are "static", "next" and "prev". A scroll places the outgoing and incoming pages in
 * the slots for that direction and awaits the state transition. SetPage then clears both slots,
 * puts the settled page alone in the primary slot, and raises PageSet with its index.
 */
using System;
using BB.Assets;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages;
using Core.Utils;
using ContentSystem;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Scene.Components;
using Monosyne.Components;
using System.Threading.Tasks;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Views {
    internal class InfoRackView : UiControl, IInfoRackView {
        private readonly ControlNode _pagesControl;
        private readonly ContainerNode _primaryPage;
        private readonly ContainerNode _secondaryPage;

        public event Action CloseRoomInfoButtonClicked = () => { };
        /// <summary>
        /// Raised with the page index after each SetPage; the dot navigation subscribes to it.
        /// </summary>
        public event Action<int> PageSet = pageIndex => { };

        public InfoRackView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) {
            _pagesControl = rootNode.FindById<ControlNode>("pages");
            _primaryPage = rootNode.FindById<ContainerNode>("page_0");
            _secondaryPage = rootNode.FindById<ContainerNode>("page_1");

            ButtonNode btnClose = _rootNode.FindById<ButtonNode>("btn_close");
            btnClose.Clicked += () => CloseRoomInfoButtonClicked();
        }

        /// <summary>
        /// The page is detached from any current parent before being added, since a page may still
        /// be in a slot from an earlier scroll.
        /// </summary>
        public void SetPage(IPurchaseBundlesInfoPage view, int pageIndex) {
            Reset();
            if (view.HasParent()) {
                view.RemoveFromParent(ComponentRemoveMode.DestroyWaiting);
            }

            _primaryPage.AddChild(view);
            PageSet(pageIndex);
        }

        /// <summary>
        /// The mirror of the next case: the incoming page goes in the primary slot and the outgoing
        /// page in the secondary slot before the "prev" transition runs.
        /// </summary>
        public Task ScrollPageToPreviousAsync(IPurchaseBundlesInfoPage fromPage, IPurchaseBundlesInfoPage toPage) {
            Reset();
            _secondaryPage.AddChild(fromPage);
            _primaryPage.AddChild(toPage);
            return _pagesControl.ToStateAsync("prev");
        }

        public Task ScrollPagesToNextAsync(IPurchaseBundlesInfoPage fromPage, IPurchaseBundlesInfoPage toPage) {
            Reset();
            _primaryPage.AddChild(fromPage);
            _secondaryPage.AddChild(toPage);
            return _pagesControl.ToStateAsync("next");
        }

        /// <summary>
        /// Clears both slots and returns the pages control to "static" before any page is placed,
        /// so no leftover page or scroll state remains.
        /// </summary>
        private void Reset() {
            _primaryPage.RemoveAllChildren(ComponentRemoveMode.DestroyWaiting);
            _secondaryPage.RemoveAllChildren(ComponentRemoveMode.DestroyWaiting);
            _pagesControl.ToState("static");
        }
    }
}
