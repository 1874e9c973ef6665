/*
 * Plays the button holder's "transition" state; the task comes from the holder's asynchronous
 * state change, so callers can await it.
 */
using System.Threading.Tasks;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt.Utils;

namespace BB.Features.Chat.Moderation.Views
{
    internal class ShowCustomClickAnimationFeature : IMessageMenuButtonFeature
    {
        private readonly IControlComponentHolder _buttonHolder;

        public ShowCustomClickAnimationFeature(
            ControlNode buttonHolder
        )
        {
            _buttonHolder = buttonHolder;
        }

        public Task AnimateAsync()
        {
            return _buttonHolder.ToStateAsync("transition");
        }
    }
}
