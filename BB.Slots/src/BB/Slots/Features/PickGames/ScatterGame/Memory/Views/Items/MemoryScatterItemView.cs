/*
 * Base for memory pick item views. It casts its button to the memory button type and forwards
 * match and reset animations to it. Binding a memory model first applies the subclass's win-type
 * state, then binds the raw pick model through the base view. The inherited raw-model win-type
 * hook does nothing, so win-type states come only from the memory overload.
 */
using System.Threading.Tasks;
using BB.MonosyneExt.Utils;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.ScatterGame.Memory.Models;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.ScatterGame.Memory.Views.Items
{
    internal abstract class MemoryScatterItemView : PickItemView, IMemoryScatterItemView
    {
        private readonly IMemoryPickButtonView _button;

        protected MemoryScatterItemView(IPickButtonView button) : base(button)
        {
            // A button that is not an IMemoryPickButtonView makes this cast throw at construction.
            _button = (IMemoryPickButtonView) button;
        }

        public Task ResetAsync()
        {
            return _button.ResetAsync();
        }
        
        public Task MatchAsync()
        {
            return _button.MatchAsync();
        }

        public IPickItemView WithModel(MemoryPickItemModel model)
        {
            SetWinType(model);
            return WithModel(model.RawModel);
        }

        protected override void SetWinType(Slots.Features.PickGames.Common.Models.PickItemModel model)
        {
            // Nothing
        }

        /// <summary>
        /// Only controls that define the state switch to it; the rest keep their current state.
        /// </summary>
        protected void SetWinType(string state)
        {
            foreach (var control in WinTypeControls)
            {
                if (control.HasState(state))
                {
                    control.ToState(state);
                }
            }
        }

        protected abstract void SetWinType(MemoryPickItemModel model);
    }
}
