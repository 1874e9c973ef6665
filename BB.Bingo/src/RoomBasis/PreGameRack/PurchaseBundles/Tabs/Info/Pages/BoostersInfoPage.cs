/*
 * Binds a boosters info page layout to one panel component for each indexed "booster_panel_{n}"
 * control node, kept in the order they are found, for the pages factory to fill. Activate and
 * Deactivate are declared with new and are empty, so they do nothing only when called through this
 * type or its interface.
 */
using System.Collections.Generic;
using System.Linq;

using BB.Assets;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages.Components;
using BB.MonosyneExt;

using ContentSystem.Scenes;

using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages
{
    internal class BoostersInfoPage : UiControl, IBoostersInfoPage, IDisposableOwner
    {
        public BoostersInfoPage(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            InfoPanels = rootNode.FindByIndexFormat<ControlNode>("booster_panel_{0}").Select(node => (IBoosterInfoPanelComponent)new BoosterInfoPanelComponent(node)).ToArray();
        }

        public IReadOnlyList<IBoosterInfoPanelComponent> InfoPanels { get; }

        public new void Activate() { }
        public new void Deactivate() { }
    }
}
