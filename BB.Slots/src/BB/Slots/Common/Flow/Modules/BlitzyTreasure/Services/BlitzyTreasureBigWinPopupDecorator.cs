/*
 * Switches the big-win popup's win panel to its chest look when the current flow data holds a
 * BlitzyTreasureData entry. It then picks the chest variant from the active bet's reward subtype
 * through the shared chest-state helper. Without that entry the popup is left untouched.
 */
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Data;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow.Modules.BigWinPopup.Services;
using BB.Slots.Common.Flow.Modules.BlitzyTreasure.Data;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Flow.Modules.BlitzyTreasure.Services
{
    internal class BlitzyTreasureBigWinPopupDecorator : IBigWinPopupDecorator
    {
        private readonly ISlotDataModelsHolder _dataModelsHolder;
        private readonly IBettingManager _bettingManager;

        public BlitzyTreasureBigWinPopupDecorator(ISlotDataModelsHolder dataModelsHolder, IBettingManager bettingManager)
        {
            _dataModelsHolder = dataModelsHolder;
            _bettingManager = bettingManager;
        }

        public void Decorate(ContainerNode root)
        {
            var blitzyTreasureData = _dataModelsHolder.CurrentFlowData.GetFirstOfTypeOrDefault<BlitzyTreasureData>();
            if (blitzyTreasureData != null)
            {
                // The win_panel node is looked up only when treasure data is present, and the
                // popup tree is expected to contain it.
                var winPanel = root.FindById<ControlNode>("win_panel");
                winPanel.ToStateSafe("chest");
                BlitzyTreasureUtils.SetChestState(winPanel, _bettingManager.ActiveBet.RewardSubType);
            }
        }
    }
}
