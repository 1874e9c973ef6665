/*
 * Contract for a memory game reward view that exposes its control component holder.
 */
using BB.Assets;
using BB.Slots.Common.Views;
using Monosyne.Scene.Components;

namespace BB.Slots.Features.PickGames.ScatterGame.Memory.Views.Rewards
{
    internal interface IMemoryScatterRewardView : ISlotCityView, IContentView
    {
        IControlComponentHolder Control { get; }
    }
}
