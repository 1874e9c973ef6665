/*
 * Popup view that looks up its "play_btn" button once, at construction, and raises PlayClicked on
 * each click. The empty default handler lets the event be raised with no subscribers.
 */
using System;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.CityPreloader.PreloaderPopup
{
    internal class CityPreloaderPopupView : UiControl, ICityPreloaderPopupView
    {
        public event Action PlayClicked = delegate { };

        public CityPreloaderPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager) => _rootNode.FindById<AbstractButtonNode>("play_btn").Clicked += () => PlayClicked();
    }
}
