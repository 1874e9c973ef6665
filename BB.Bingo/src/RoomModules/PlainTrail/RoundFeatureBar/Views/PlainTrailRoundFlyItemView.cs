/*
 * The trail round's fly animation view: it finds the "item_fly" node and raises ReadyToAppear each
 * time that node fires its "widgetAppear" scene event.
 */
using System;
using BB.Bingo.RoomModules.PlainTrail.Common;
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.Assets;
using BB.Bingo.Room.Common.Layout;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.PlainTrail.RoundFeatureBar.Views
{
    internal class PlainTrailRoundFlyItemView : ModFlyAnimView, IPlainTrailRoundFlyItemView
    {
        public PlainTrailRoundFlyItemView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            var sceneRootNode = _rootNode.FindByIdAndVerify<ContainerNode>("item_fly");
            sceneRootNode.AddEventHandler("widgetAppear", (Event _) => ReadyToAppear());
        }

        /// <summary>
        /// The empty default handler lets the scene event raise this before anyone subscribes.
        /// </summary>
        public event Action ReadyToAppear = () => { };
    }
}
