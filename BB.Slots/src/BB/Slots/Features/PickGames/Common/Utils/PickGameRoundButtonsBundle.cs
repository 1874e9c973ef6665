/*
 * Tracks a fixed set of pick buttons and forwards their clicks through a single ButtonClicked
 * event. Callers subscribe buttons one at a time or all Enabled ones at once. Each click detaches
 * that button, so it reports once until it is subscribed again. Buttons can also be queried by
 * state, in random order, or by their position in the original array.
 */
using System;
using System.Linq;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Utils;
using Monosyne;

namespace BB.Slots.Features.PickGames.Common.Utils
{
    /// <summary>
    /// Contains logic related to pick buttons.
    /// </summary>
    internal class PickGameRoundButtonsBundle : IDisposable
    {
        private readonly Game _game;
        private readonly IPickButtonView[] _allButtons;

        /// <summary>
        /// Starts as a no-op delegate, so raising it with no external subscribers does not throw.
        /// </summary>
        public event Action<IPickButtonView> ButtonClicked = a => { };

        public PickGameRoundButtonsBundle(Game game, IPickButtonView[] buttons)
        {
            _game = game;
            _allButtons = buttons;
        }

        public int IndexOf(IPickButtonView button)
        {
            return Array.IndexOf(_allButtons, button);
        }

        public IPickButtonView[] GetRandomButtons(PickButtonState state, int count)
        {
            // GetButtons returns a new array, so shuffling it leaves the order of _allButtons and
            // IndexOf untouched.
            var buttons = GetButtons(state);
            buttons.Shuffle(_game.Random);
            // Take returns fewer than count buttons when not enough are in the requested state.
            return buttons.Take(count).ToArray();
        }

        public IPickButtonView[] GetButtons(PickButtonState state)
        {
            return _allButtons.Where(b => b.State == state).ToArray();
        }

        public void SubscribeButton(IPickButtonView button)
        {
            button.Clicked += ButtonOnClicked;
        }

        public void UnsubscribeButton(IPickButtonView button)
        {
            button.Clicked -= ButtonOnClicked;
        }

        public void SubscribeEnabled()
        {
            foreach (var button in _allButtons)
            {
                if (button.State == PickButtonState.Enabled)
                {
                    // Only buttons that are Enabled at this moment are hooked, and buttons enabled
                    // later need SubscribeButton.
                    button.Clicked += ButtonOnClicked;
                }
            }
        }

        public void UnsubscribeAll()
        {
            foreach (var button in _allButtons)
            {
                button.Clicked -= ButtonOnClicked;
            }
        }

        private void ButtonOnClicked(IPickButtonView button)
        {
            // Detaching before raising the event means a second click on the same button is
            // ignored until it is resubscribed.
            button.Clicked -= ButtonOnClicked;
            ButtonClicked(button);
        }

        public void Dispose()
        {
            UnsubscribeAll();
        }
    }
}
