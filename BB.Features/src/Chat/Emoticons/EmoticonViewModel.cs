/*
 * Wraps one smiley record for the emoticon panel, copying its id, code, credit price and level
 * into readonly fields and keeping a mutable usage state that listeners can watch.
 */
using BB.Features.Chat.Models;

namespace BB.Features.Chat.Emoticons
{
    public class EmoticonViewModel
    {
        public readonly SmileyModel Model;
        public readonly int Id;
        public readonly string Code;
        public readonly int Price;
        public readonly int Level;
        private EmoticonState _state;
        public event System.Action StateChanged = () => { };

        public EmoticonViewModel(SmileyModel model, EmoticonState state)
        {
            Id = model.Id;
            Code = model.Code;
            Price = model.CreditPrice;
            Level = model.Level;
            _state = state;
            Model = model;
        }


        public EmoticonState State
        {
            get => _state;
            set
            {
                // Assigning the current state again does nothing, so StateChanged fires only on a
                // real transition and listeners redraw just then.
                if (_state != value)
                {
                    _state = value;
                    StateChanged.Invoke();
                }
            }
        }
    }
}
