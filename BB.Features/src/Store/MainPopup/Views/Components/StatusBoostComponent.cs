/*
 * Shows a status boost name with a live countdown and raises Expired when the countdown stops. One
 * Countdown is created in the constructor and ticks on the root node's frame pulse. Show restarts
 * it, Hide resets it, and each Updated tick rewrites the timer text. PlayBlinkAnimationsAsync runs
 * the text and timer blink states through a Flow. Dispose detaches both handlers and disposes the
 * countdown, so the component is not meant to be shown afterwards.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Store.Models;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Diagnostics;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

namespace BB.Features.Store.MainPopup.Views.Components
{
    public class StatusBoostComponent : IStatusBoostComponent, IDisposable
    {
        /// <summary>
        /// The empty default delegate lets OnStopped raise the event when nobody is subscribed.
        /// </summary>
        public event Action Expired = () => { };

        private const float ExpirationThreshold = 0;

        private readonly IControlComponentHolder _statusBoostStates;

        private readonly AbstractTextRendererNode _statusBoostTimerTextNode;
        private readonly AbstractTextRendererNode _statusBoostNameTextNode;

        private readonly IControlComponentHolder _statusBoostTextAnimStates;
        private readonly IControlComponentHolder _statusBoostTimerAnimStates;

        private readonly Countdown _countdown;

        public StatusBoostComponent(ContainerNode rootNode)
        {
            IFramePulse framePulse = rootNode.GetFramePulse();

            _statusBoostStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("status_info_states");

            _statusBoostTextAnimStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("status_boost_info_states");
            _statusBoostTimerAnimStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("boost_timer_mask_anim_states");
            _statusBoostNameTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_name");
            
            _statusBoostTimerTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_timer");

            // The update interval is the milliseconds-in-a-second constant cast to int, so Updated
            // fires at a one-second cadence.
            _countdown = new Countdown(framePulse, updateInterval: (int) Constants.MillisecondsInSecond, expirationThreshold: ExpirationThreshold);
            _countdown.Updated += OnUpdated;
            _countdown.Stopped += OnStopped;
        }

        public void Show(StatusBoostModel statusBoostModel)
        {
            // An inactive model is ignored here: the text, countdown and state keep their previous
            // values, so a caller has to call Hide to clear them.
            if (statusBoostModel.IsActive)
            {
                _statusBoostNameTextNode.SetText(statusBoostModel.BoostText);
                _countdown.Start(statusBoostModel.Expiration);
                _statusBoostStates.ToState("show");
            }
        }

        public void Hide()
        {
            // The countdown is reset, not disposed, so the same instance is reused by the next
            // Show. StoreTimerComponent instead rebuilds its countdown each time.
            _countdown.Reset();
            _statusBoostStates.ToState("hide");
        }

        public Task PlayBlinkAnimationsAsync(CancellationToken token)
        {
            var flow = new Flow(token, nameof(PlayBlinkAnimationsAsync))
                       .WithTask(() => _statusBoostTextAnimStates.ToStateAsync("show", token))
                       .WithTask(() => _statusBoostTimerAnimStates.ToStateAsync("show", token));

            return flow.Run().WithFastCancellationSafe(token);
        }
        
        public void Dispose()
        {
            _countdown.Updated -= OnUpdated;
            _countdown.Stopped -= OnStopped;
            _countdown.Dispose();
        }

        private void OnUpdated(TimeSpan timeSpan)
        {
            // Each tick formats the remaining time with the weekly countdown formatter and the
            // simple default settings.
            _statusBoostTimerTextNode.SetText(timeSpan.ToWeeklyCountdown(TimeFormatter.Settings.SimpleDefault));
        }

        private void OnStopped(TimeSpan timeSpan)
        {
            Expired();
        }
    }
}
