/*
 * Drives the Chef widget's badge visuals from a badge list: the ready-to-cook indicators, a
 * first-time indicator and an expiry timer. Nodes are looked up by id in the constructor. Update
 * hides both ready-to-cook indicators and then applies each badge in order, so when several badges
 * target the same indicator the later one wins. An ExpiresIn badge starts a countdown on the timer
 * node's frame pulse; its ticks set the remaining-time text and label, and when it stops the timer
 * switches to expired. Dispose unhooks and disposes the countdown.
 */
using System;
using System.Collections.Generic;
using BB.Features.Chef.Common;
using BB.Features.FeaturedDocks.Models;
using static BB.Features.FeaturedDocks.Models.CardInfo;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Facelift.UserInterface.Widgets.MetaFeatures.Chef.Views
{
    internal class ChefWidgetBadgesComponent : IChefWidgetBadgesComponent
    {
        private readonly IControlComponentHolder _readyToCookIndicationState;
        private readonly IControlComponentHolder _timerStates;
        private readonly IControlComponentHolder _chefExpiredLabelState;
        private readonly IControlComponentHolder _firstTimeReadyToCookIndicationState;
        private readonly AbstractTextRendererNode _chefExpiredTimeText;
        /// <summary>
        /// Ticks on the timer node's frame pulse; its Updated and Stopped handlers stay subscribed
        /// until Dispose.
        /// </summary>
        private readonly Countdown _chefExpirationCountdown;

        public ChefWidgetBadgesComponent(AbstractNode rootNode)
        {
            _readyToCookIndicationState = rootNode.FindByIdAndVerify<IControlComponentHolder>("ready_to_cook");
            _firstTimeReadyToCookIndicationState = rootNode.FindByIdAndVerify<IControlComponentHolder>("ready_to_cook_1st");
            
            _timerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("timer_stm");
            _chefExpiredLabelState = rootNode.FindByIdAndVerify<IControlComponentHolder>("tf_expires");
            _chefExpiredTimeText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("timer_text");
            _chefExpirationCountdown = new Countdown(_timerStates.FramePulse);
            _chefExpirationCountdown.Updated += OnExpirationCountdownUpdated;
            _chefExpirationCountdown.Stopped += OnExpirationCountdownStopped;
        }

        public void Update(IReadOnlyCollection<Badge> badges)
        {
            // Only the two ready-to-cook indicators are reset; the timer state, the label and the
            // countdown are left as they were.
            Reset();
            
            foreach (var b in badges)
            {
                switch (b.Type)
                {
                    // Both capped-item variants use the "show_new" look; if the list also holds
                    // ReadyToCook, whichever badge comes later sets the indicator.
                    case BadgeType.ReadyToCookIgnoringCappedItems:
                    case BadgeType.AllReadyToCookIgnoringCappedItems:
                        ShowJustReadyToCookIndication();
                        break;
                    
                    case BadgeType.ReadyToCook:
                        ShowReadyToCookIndication();
                        break;
                    
                    case BadgeType.ExpiresIn:
                        // The badge's time is the countdown's end point, and the timer switches to
                        // its static state before the countdown starts.
                        ShowTimer(b.AsExpiredIn().Time);
                        break;
                    
                    case BadgeType.Expired:
                        ShowExpired();
                        break;
                    
                    case BadgeType.ReadyToCookFirstTimePlayer:
                        ShowReadyToCookFirstTimeIndication();
                        break;
                    // Sold and New are accepted but change nothing; any other unlisted type is
                    // ignored as well.
                    case BadgeType.Sold:
                        break;
                    case BadgeType.New:
                        break;
                }
            }
        }

        public void Dispose()
        {
            _chefExpirationCountdown.Updated -= OnExpirationCountdownUpdated;
            _chefExpirationCountdown.Stopped -= OnExpirationCountdownStopped;
            _chefExpirationCountdown.Dispose();
        }
        
        private void Reset()
        {
            _readyToCookIndicationState.ToState("hide");
            _firstTimeReadyToCookIndicationState.ToState("hide");
        }

        private void ShowReadyToCookIndication()
        {
            _readyToCookIndicationState.ToState("show");
        }
        
        private void ShowJustReadyToCookIndication()
        {
            _readyToCookIndicationState.ToState("show_new");
        }

        private void ShowReadyToCookFirstTimeIndication()
        {
            _firstTimeReadyToCookIndicationState.ToState("show");
        }

        private void ShowTimer(DateTime time)
        {
            _timerStates.ToState("static");
            _chefExpirationCountdown.Start(time);
        }

        private void ShowExpired()
        {
            _timerStates.ToState("expired");
        }

        private void OnExpirationCountdownUpdated(TimeSpan timeSpan)
        {
            _chefExpiredTimeText.SetText(TimeFormatter.ToMajorAndMinorDescriptionString(timeSpan));
            // TimeSpan.Days counts whole days: 8 days 2 hours gives "expires", and 7 days 23 hours
            // gives "expires_in".
            _chefExpiredLabelState.ToState(timeSpan.Days > 7 ? "expires" : "expires_in");
        }

        /// <summary>
        /// When the countdown stops, the timer shows the same expired state as an Expired badge.
        /// </summary>
        private void OnExpirationCountdownStopped(TimeSpan _)
        {
            ShowExpired();
        }
    }
}
