/*
 * Shows a winning memory pick without a dedicated view type by switching its win-type controls to
 * the state named after its lowercased reward type.
 */
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.ScatterGame.Memory.Models;

namespace BB.Slots.Features.PickGames.ScatterGame.Memory.Views.Items
{
    internal class MemoryScatterNumericItemView : MemoryScatterItemView
    {
        public MemoryScatterNumericItemView(IPickButtonView button) : base(button)
        {
        }

        protected override void SetWinType(MemoryPickItemModel model)
        {
            var state = model.RewardType.ToString().ToLowerInvariant();
            SetWinType(state);
        }
    }
}
