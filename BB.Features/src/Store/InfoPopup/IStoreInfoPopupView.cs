/*
 * Store info popup that returns Unit as its result and can be cancelled. Its content is inserted
 * as a view. InfoButtonClicked passes a container node together with a loot tooltip model, the
 * kind set through SetLootTooltipModel.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.LootInformation.Models;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Store.InfoPopup
{
    internal interface IStoreInfoPopupView : IContentViewWithResult<Unit>, ICancallable
    {
        event Action<ContainerNode, LootInfoTooltipModel> InfoButtonClicked;
        
        void SetContent(IContentView content);

        void SetLootTooltipModel(LootInfoTooltipModel lootInfoTooltipModel);
    }
}
