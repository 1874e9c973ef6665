/*
 * Drives the social bubble view's position and its animation state machine, found by id in the
 * view's content. Bubble jumps to the empty state first so the appear animation starts over even
 * if it already played, and BurstAsync plays the tap state, returning a task that also ends on
 * cancellation of the token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.App.Facelift.UserInterface.SocialBubble.Views
{
    internal class SocialBubbleControl : ISocialBubbleControl
    {
        private readonly ISocialBubbleView _view;

        private readonly ControlNode _control;

        public SocialBubbleControl(ISocialBubbleView view)
        {
            _view = view;
            _control = view.Content.FindByIdAndVerify<ControlNode>("fb_bubble_stm");
        }

        public float HorizontalPosition
        {
            get => _view.Position.X;
            // Only X changes; Y is kept from the current position.
            set => _view.Position = new Vector2D(value, _view.Position.Y);
        }

        public int Width => _view.Bounds.Width;

        public void Bubble()
        {
            ResetAppearing();

            _control.ToState("appear");
        }

        public void SetInitialPosition()
        {
            _view.Position = _view.InitialPosition;
        }

        public Task BurstAsync(CancellationToken token)
        {
            return _control.ToStateAsync("tap").WithFastCancellationSafe(token);
        }

        private void ResetAppearing()
        {
            _control.ToState("empty");
        }
    }
}
