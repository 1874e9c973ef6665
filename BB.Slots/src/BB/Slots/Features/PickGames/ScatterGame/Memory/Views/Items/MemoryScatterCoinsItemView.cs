/*
 * Numeric memory item view for coin rewards. WithRewardState stores a state name, and when the
 * base class sets the win type, the "coins_states" control node is switched to that stored name.
 * WithRewardState must therefore be called before SetWinType runs.
 */
using BB.MonosyneExt.Utils;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.ScatterGame.Memory.Models;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.ScatterGame.Memory.Views.Items
{
    internal class MemoryScatterCoinsItemView : MemoryScatterNumericItemView
    {
        private string _state;
        private readonly ControlNode _states;
        
        public MemoryScatterCoinsItemView(IPickButtonView button) : base(button)
        {
            _states = button.Button.FindById<ControlNode>("coins_states");
        }

        public IMemoryScatterItemView WithRewardState(string state)
        {
            _state = state;
            return this;
        }

        protected override void SetWinType(MemoryPickItemModel model)
        {
            base.SetWinType(model);
            // The base win type is applied first, and the coin state is set after it.
            _states.ToState(_state);
        }
    }
}
