/*
 * Contract for a flying scatter item view that exposes its control component holder.
 */
using BB.Assets;
using BB.Slots.Common.Views;
using Monosyne.Scene.Components;

namespace BB.Slots.Features.PickGames.ScatterGame.Common.Views
{
    public interface IScatterFlyItemView : ISlotCityView, IContentView
    {
        IControlComponentHolder Control { get; }
    }
}
