/*
 * Turns a plain button into a two-state toggle. Each click flips the state, runs the on or off
 * action through the State setter, and then plays the matching sound. Setting State from code runs
 * the action but plays no sound and raises no StateChange.
 */
using System;
using Monosyne.Scene.V3.Widgets;

namespace BB.Assets
{
    public class ButtonAsCheckbox
    {
        private readonly Action _on;
        private readonly Action _off;
        private bool _checked;

        public ButtonAsCheckbox(AbstractButtonNode button, Action on, Action off, Action onSound, Action offSound)
        {
            _on = on;
            _off = off;
            button.Clicked += () =>
            {
                // Flips the flag and raises StateChange before the on or off action runs.
                SetChecked(!_checked);
                State = _checked;
                if (_checked)
                    onSound.Invoke();
                else
                    offSound.Invoke();
            };
        }

        public bool State
        {
            get => _checked;
            set
            {
                _checked = value;
                if (_checked)
                    _on.Invoke();
                else
                    _off.Invoke();
            }
        }

        public event Action<bool> StateChange = t => { };

        private void SetChecked(bool isChecked)
        {
            if (_checked == isChecked)
                return;

            _checked = isChecked;
            StateChange(_checked);
        }
    }
}
