/*
 * Pick button for the memory round with two extra transitions: reset plays "reset" and leaves the
 * button disabled, and match plays "match" and leaves it picked.
 */
using System.Threading.Tasks;
using BB.Slots.Features.PickGames.Common.Views;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Features.PickGames.ScatterGame.Memory.Views
{
    internal class MemoryPickButtonView : PickButtonView, IMemoryPickButtonView
    {
        public MemoryPickButtonView(ButtonNode button) : base(button)
        {
        }

        public Task ResetAsync()
            => ChangeStateAsync("reset", PickButtonState.Disabled);

        public Task MatchAsync()
            => ChangeStateAsync("match", PickButtonState.Picked);
    }
}
