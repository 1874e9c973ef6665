/*
 * Shared show and hide life cycle of a slide-out notification view, exposed as a single task.
 * ShowAsync plays the show state, waits the display time on the frame pulse, then plays the hide
 * state and completes with Close. Complete can end this early with another result, and cancelling
 * the token also completes with Close. Only the first Complete runs, and it cancels the display
 * wait.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Teams.Notifications.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.Notifications.Views
{
    public abstract class TeamsNotificationViewBase : UiControl
    {
        private readonly IControlComponentHolder _notificationStates;
        /// <summary>
        /// Created once per view, so its task completes at most once.
        /// </summary>
        private readonly TaskCompletionSource<TeamsNotificationResult> _completionSource =
            new TaskCompletionSource<TeamsNotificationResult>();

        protected bool _hidden;
        protected TimeSpan _displayTime;

        private CancellationToken _stopToken;
        private CancellationTokenRegistration _tokenRegistration;
        private readonly CancellationTokenSource _closeTokenSource = new CancellationTokenSource();

        protected TeamsNotificationViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _notificationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("progress");
        }
        public void SetDisplayTime(TimeSpan duration)
        {
            _displayTime = duration;
        }

        public Task<TeamsNotificationResult> ShowAsync(CancellationToken token)
        {
            _stopToken = token;

            Show();

            // Registered after Show starts; if the token is already cancelled, Register runs the
            // callback at once and the view completes with Close.
            _tokenRegistration = _stopToken.Register(() => Complete(TeamsNotificationResult.Close));
            return _completionSource.Task;
        }

        private async void Show()
        {
            OnShowing();

            await _notificationStates.ToStateAsync("show");

            // Cancelled during the show animation: hiding runs here, and the token registration
            // drives completion.
            if (_stopToken.IsCancellationRequested)
            {
                OnHiding();
                return;
            }

            var closeToken =
                CancellationTokenSource.CreateLinkedTokenSource(_closeTokenSource.Token, _stopToken).Token;

            // The display time is cut to whole milliseconds, so 5 seconds waits 5000 ms counted on
            // the content's frame pulse.
            await MonosyneTimer.WaitSafeAsync((float) (int) _displayTime.TotalMilliseconds, Content.GetFramePulse(),
                closeToken);

            // A timeout completes normally; a cancelled token means Complete or the stop token
            // already ended the wait.
            if (!closeToken.IsCancellationRequested)
            {
                Complete(TeamsNotificationResult.Close);
            }
            else
            {
                OnHiding();
            }
        }

        protected virtual async void Complete(TeamsNotificationResult result)
        {
            if (!_hidden)
            {
                // Set before the awaits, so a second Complete during the hide animation does
                // nothing.
                _hidden = true;
                _closeTokenSource.Cancel();
                await _notificationStates.ToStateAsync("hide");
                OnHiding();
                _completionSource.TrySetResult(result);
            }
        }

        protected override void OnDispose()
        {
            _tokenRegistration.DisposeIfNotNull();
            _closeTokenSource.DisposeIfNotNull();
            base.OnDispose();
        }

        protected virtual void OnShowing()
        {
        }

        protected virtual void OnHiding()
        {
        }
    }
}
