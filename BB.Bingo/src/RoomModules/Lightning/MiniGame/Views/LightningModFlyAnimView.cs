/*
 * Extends the shared mod fly animation view with one event. When the item_fly node raises its
 * start_rewards scene event, ReadyToFlyRewards fires so listeners can start flying rewards at that
 * point.
 */
using System;
using BB.Bingo.Room.Common.Mods.ModViews;
using JetBrains.Annotations;
using Monosyne.Content;
using Monosyne.Scene.V3;
using BB.MonosyneExt;

namespace BB.Bingo.RoomModules.Lightning.MiniGame.Views
{
    internal class LightningModFlyAnimView : ModFlyAnimView, ILightningModFlyAnimView
    {
        public event Action ReadyToFlyRewards = () => { };

        public LightningModFlyAnimView([NotNull] ContainerNode rootNode, [NotNull] IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            var itemContainer = _rootNode.FindById<ContainerNode>("item_fly");
            itemContainer.AddEventHandler("start_rewards", (e) =>
            {
                ReadyToFlyRewards();
            });
        }
    }
}
