/*
 * Shows a free-round badge for one city and, while the view has a timer, counts down to the
 * reward's expiration. OnInitialize builds the view through the subclass hook, scales it to cover
 * the canvas and reads the expiry once. OnStart attaches the view and ticks once a second until
 * the controller is no longer alive, the view reports no timer, or no time is left. OnStop
 * detaches the view and OnDispose disposes it, so OnInitialize must run before all of them.
 */
namespace BB.Features.Badges
{
    using System;
    using BB.Assets;
    using CityFreeRounds;
    using Controllers;
    using MonosyneExt.Actions;
    using MonosyneExt.Utils;
    using Postcard.Badges.Views;
    using Views;

    public abstract class FreeRoundBadgeControllerBase : ControllerBase
    {
        private readonly int _cityId;
        private readonly FreeRoundRewardFacade _freeRoundRewardFacade;
        private IFreeRoundBadgeView _badge;
        private long _expirationTime;
        
        protected FreeRoundBadgeControllerBase(int cityId, FreeRoundRewardFacade freeRoundRewardFacade)
        {
            _cityId = cityId;
            _freeRoundRewardFacade = freeRoundRewardFacade;
        }

        protected override void OnInitialize()
        {
            _badge = CreateFreeRoundBadgeView();
            _badge.Scale(Canvas, Monosyne.Renderers.StretchMode.Outer, Monosyne.Renderers.StretchDirection.Both);

            if (_freeRoundRewardFacade.TryGetFreeRoundReward(_cityId, out var freeRoundRewardModel))
            {
                // If no reward is found, _expirationTime stays 0, so the first tick sees a time
                // left of zero or less and the loop ends without setting any time.
                _expirationTime = freeRoundRewardModel.Options.DateExpiration;
            }
        }

        protected override async void OnStart()
        {
            Canvas.AddChild(_badge);

            // Because this is async void, the loop keeps running after OnStart returns. When
            // HasTimer is false, as in FreeRoundBadgeView, the body never runs.
            while (IsControllerAlive && _badge.HasTimer)
            {
                var timeLeft = _expirationTime - Time.UnixTimestamp;

                if (timeLeft <= 0)
                {
                    break;
                }

                _badge.SetTimeLeft(timeLeft);
                
                // Waits 1000 ms on the canvas frame pulse, with StopToken passed in, before the
                // next tick.
                await new DelayIntervalAction((int)TimeSpan.FromSeconds(1).TotalMilliseconds).StartActionAsync(Canvas.GetFramePulse(), StopToken);
            }
        }

        protected override void OnStop()
        {
            Canvas.RemoveChild(_badge);
        }

        protected override void OnDispose()
        {
            _badge.Dispose();
        }
        
        protected abstract IFreeRoundBadgeView CreateFreeRoundBadgeView();
    }
}
