/*
 * Builds the merge panel's item components from the indexed "symbol_" child nodes and configures
 * the panel from a config model. The panel state picks how many slots show, and each configured
 * item is pushed into the component with the same index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Bingo.RoomModules.Merge.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Merge.Card.Views
{
    internal class MergeCardPanelComponent : IMergeCardPanelComponent
    {
        private readonly IControlComponentHolder _panelStates;

        public MergeCardPanelComponent(ContainerNode rootNode, Func<ContainerNode, int, IMergeCardPanelItemComponent> itemComponentFactory)
        {
            _panelStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("merge_panel");
            ItemComponents = rootNode.FindIndexed<ContainerNode>("symbol_")
                                     .ToDictionary(kvp => kvp.Key, kvp => itemComponentFactory(kvp.Value, kvp.Key));
        }


        public Dictionary<int, IMergeCardPanelItemComponent> ItemComponents { get; }


        public void SetupPanel(Common.Models.MergePanelConfigModel configModel)
        {
            // The state name carries the item count, so three panel items select "show_3". The
            // item at list position i goes to ItemComponents[i], so keys 0 to Count-1 must exist.
            StateUtils.ToState(_panelStates, $"show_{configModel.PanelItems.Count}");
            configModel.PanelItems.ForEach((item, i) =>
            {
                ItemComponents[i].SetupItem(item.Size, MergeConstants.MergeModifierMapping[item.Modifier]);
            });
        }
    }
}
