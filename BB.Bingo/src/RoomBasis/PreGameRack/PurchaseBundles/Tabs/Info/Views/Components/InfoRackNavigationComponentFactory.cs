/*
 * Chooses a navigation style for the info rack from the configured
 * PurchaseBundlesRackConfig.Navigation value: arrow buttons, or swipes with page dots. For the dot
 * style it also keeps the highlighted dot in step with the page the view shows.
 */
using System;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Models;
using BB.Utils;
using Core.Utils;
using ContentSystem.Scenes;
using BB.Assets;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Views.Components {
    internal class InfoRackNavigationComponentFactory : IInfoRackNavigationComponentFactory {
        private readonly IPreGameRackInfoProvider _infoProvider;

        public InfoRackNavigationComponentFactory(IPreGameRackInfoProvider infoProvider) {
            _infoProvider = infoProvider;
        }

        /// <summary>
        /// Any navigation value other than Arrows or Dots throws ArgumentOutOfRangeException.
        /// </summary>
        public IInfoRackNavigationComponent Create(IInfoRackView rackView, Int32 pageCount) {
            PurchaseBundlesInfoNavigation navigation = _infoProvider.PurchaseBundlesRackConfig.Navigation;
            switch (navigation) {
                case PurchaseBundlesInfoNavigation.Arrows:
                    return CreateArrowsNavigationComponent(rackView);

                case PurchaseBundlesInfoNavigation.Dots:
                    return CreateSwipeNavigationComponent(rackView, pageCount);

                default:
                    throw new ArgumentOutOfRangeException(nameof(navigation), navigation, null);
            }
        }

        private static IInfoRackNavigationComponent CreateArrowsNavigationComponent(IInfoRackView rackView) {
            return new ArrowsRackNavigationComponent(rackView.Content);
        }

        /// <summary>
        /// The dots follow PageSet, which the view raises every time a page is placed. The handler
        /// is removed through a disposable added to the view's ownership, so it is detached
        /// together with the view, not by the component.
        /// </summary>
        private static IInfoRackNavigationComponent CreateSwipeNavigationComponent(IInfoRackView rackView, Int32 pageCount) {
            SwipeRackNavigationComponent component = new SwipeRackNavigationComponent(rackView.Content, pageCount);
            Action<Int32> setCurrentDot = pageIndex => component.SetCurrentDot(pageIndex);
            rackView.PageSet += setCurrentDot;

            rackView.AddOwnership(new Disposable(() => {
                rackView.PageSet -= setCurrentDot;
            }));
            return component;
        }
    }
}
