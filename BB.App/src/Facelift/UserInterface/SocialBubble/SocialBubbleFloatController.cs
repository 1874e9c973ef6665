/*
 * Keeps the social bubble moving with the islands scroll and shows it again when it ends up off
 * screen. Each scroll offset change shifts the bubble horizontally by the same delta, and when a
 * scroll finishes, a bubble outside the viewport goes back to its initial position and replays its
 * appear animation. Both world events are subscribed in OnStart and removed in OnStop.
 */
using BB.App.Facelift.UserInterface.Common;
using BB.App.Facelift.UserInterface.SocialBubble.Views;
using BB.App.Facelift.World;
using BB.Controllers;
using BB.Utils;

namespace BB.App.Facelift.UserInterface.SocialBubble
{
    internal class SocialBubbleFloatController : ControllerBase
    {
        private readonly ISocialBubbleControl _control;
        private readonly IUserInterfaceLayoutManager _interfaceLayoutManager;

        private readonly WorldEventAggregator _eventAggregator;

        public SocialBubbleFloatController(ISocialBubbleControl control,
                                           WorldEventAggregator eventAggregator,
                                           IUserInterfaceLayoutManager interfaceLayoutManager)
        {
            _control = control;
            _eventAggregator = eventAggregator;
            _interfaceLayoutManager = interfaceLayoutManager;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _eventAggregator.IslandsScrollOffsetChanged.Subscribe(OnScrollOffsetChanged);
            _eventAggregator.IslandsScrollFinished.Subscribe(OnScrollFinished);
        }

        protected override void OnStop()
        {
            _eventAggregator.IslandsScrollOffsetChanged.Unsubscribe(OnScrollOffsetChanged);
            _eventAggregator.IslandsScrollFinished.Unsubscribe(OnScrollFinished);
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// The finish event's float argument is ignored; only the bubble's current position and
        /// width decide whether it is reset.
        /// </summary>
        private void OnScrollFinished(float _)
        {
            if (!_interfaceLayoutManager.IsInViewport(_control.HorizontalPosition, _control.Width))
            {
                _control.SetInitialPosition();
                _control.Bubble();
            }
        }

        private void OnScrollOffsetChanged(float delta)
        {
            // A delta of -30 moves a bubble at x = 100 to x = 70.
            _control.HorizontalPosition += delta;
        }
    }
}
