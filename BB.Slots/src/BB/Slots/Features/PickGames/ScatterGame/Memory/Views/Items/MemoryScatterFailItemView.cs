/*
 * Memory item view for a failed pick. It ignores the model, never calls the base implementation,
 * and always sets the win type named "fail".
 */
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.ScatterGame.Memory.Models;

namespace BB.Slots.Features.PickGames.ScatterGame.Memory.Views.Items
{
    internal class MemoryScatterFailItemView : MemoryScatterItemView
    {
        public MemoryScatterFailItemView(IPickButtonView button) : base(button)
        {
        }

        protected override void SetWinType(MemoryPickItemModel model)
        {
            SetWinType("fail");
        }
    }
}
