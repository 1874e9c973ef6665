/*
 * Wheel-round view contract: it adds a tick sound, sector and wheel nodes and a spin button to the
 * pick-game round view, plus two awaitable animations.
 */
using BB.Slots.Common.Sounds;
using BB.Slots.Features.PickGames.Common.Views;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Threading.Tasks;

namespace BB.Slots.Features.PickGames.WheelBonus.Common.Views
{
    internal interface IWheelBonusRoundView : IPickGameRoundView
    {
        ISlotSound TickSound { get; }

        ContainerNode[] Sectors { get; }
        ContainerNode Wheel { get; }

        ButtonNode SpinButton { get; }

        /// <summary>
        /// The flag selects the big-win variant, and awaiting the task lets the caller run its next
        /// step after the animation.
        /// </summary>
        Task AnimateWinSectorAsync(bool isBigWin);
        Task HideControlsAsync();
    }
}
