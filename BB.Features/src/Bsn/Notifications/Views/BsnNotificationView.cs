/*
 * Base class for slide-out notifications: it plays a show transition, waits for a display time,
 * then hides and reports why it closed. ShowAsync starts the show and returns a Task that
 * completes once the hide transition ends. The result is Cancel for the close button or a
 * cancelled stop token, Timeout when the display time runs out, or a result a subclass registered
 * for its own buttons. Every path to the end goes through Complete, which stops the timer and
 * disables all registered buttons before hiding.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Bsn.Notifications.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne.Config;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Components;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Bsn.Notifications.Views
{
    public class BsnNotificationView : UiControl, IBsnNotificationView
    {
        private readonly IControlComponentHolder _notificationStates;

        /// <summary>
        /// TrySetResult keeps the first result whose hide transition finishes; any later result is
        /// dropped.
        /// </summary>
        private readonly TaskCompletionSource<BsnNotificationInvitationResult> _completionSource = new TaskCompletionSource<BsnNotificationInvitationResult>();
        private readonly CancellationTokenSource _closeTokenSource = new CancellationTokenSource();
        private readonly System.Collections.Generic.List<AbstractButtonNode> _closeButtons = new System.Collections.Generic.List<AbstractButtonNode>();
        private CancellationToken _stopToken;
        private CancellationTokenRegistration _tokenRegistration;
        
        /// <summary>
        /// Stays TimeSpan.Zero unless SetDisplayTime is called. Show reads it only after the show
        /// transition ends; for example, 4 seconds gives a 4000 ms wait.
        /// </summary>
        protected TimeSpan DisplayTime;

        public BsnNotificationView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _notificationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("progress");
            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn"), BsnNotificationInvitationResult.Cancel);
        }

        public event Action Appeared = () => { };

        public Task<BsnNotificationInvitationResult> ShowAsync(CancellationToken token)
        {
            _stopToken = token;
            Show();
            // Registered after Show starts. If the token is already cancelled, .NET runs the
            // callback at once, so the view still hides and completes with Cancel.
            _tokenRegistration = _stopToken.Register(() =>
            {
                Complete(BsnNotificationInvitationResult.Cancel);
            });
            return _completionSource.Task;
        }

        public void SetDisplayTime(TimeSpan time)
        {
            DisplayTime = time;
        }

        protected override void OnDispose()
        {
            _tokenRegistration.DisposeIfNotNull();
            _closeTokenSource.DisposeIfNotNull();
            base.OnDispose();
        }

        protected void HandleCloseButton(AbstractButtonNode button, BsnNotificationInvitationResult result)
        {
            button.Clicked += () => { Complete(result); };
            _closeButtons.Add(button);
        }

        private async void Show()
        {
            await _notificationStates.ToStateAsync("show");
            // When the view is stopped during the show transition, Appeared is skipped and the
            // registered stop callback completes the Task instead.
            if(_stopToken.IsCancellationRequested)
            {
                return;
            }
            Appeared();

            // Linking both sources lets a button click, which cancels _closeTokenSource, or the
            // caller's stop token end the wait early. Only an uninterrupted wait reaches Timeout.
            var closeToken = CancellationTokenSource.CreateLinkedTokenSource(_closeTokenSource.Token ,_stopToken).Token;
            await MonosyneTimer.WaitSafeAsync((int)DisplayTime.TotalMilliseconds, Content.GetFramePulse(), closeToken);
            if(!closeToken.IsCancellationRequested)
            {
                Complete(BsnNotificationInvitationResult.Timeout);
            }
        }

        private async void Complete(BsnNotificationInvitationResult result)
        {
            // Cancelling first ends any pending display wait, so Show does not also report
            // Timeout.
            _closeTokenSource.Cancel();
            _closeButtons.ForEach(x => x.Disabled = true);
            await _notificationStates.ToStateAsync("hide");
            _completionSource.TrySetResult(result);
        }
    }
}
