/*
 * Forwards the "minigame_btn" button's Clicked to its own Clicked event. Because the event starts
 * with an empty delegate, raising it never meets a null.
 */
using System;
using BB.Assets;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.GemsCards.StartMiniGameBadge.Views
{
    public class StartMiniGameBadgeView : UiControl, IStartMiniGameBadgeView
    {
        public event Action Clicked = delegate {};
        
        public StartMiniGameBadgeView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            rootNode.FindById<AbstractButtonNode>("minigame_btn").Clicked += () =>
            {
                Clicked();
            };
        }
    }
}
