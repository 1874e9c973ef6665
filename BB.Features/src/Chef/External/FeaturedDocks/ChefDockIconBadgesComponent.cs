/*
 * Turns a set of badges into visual states on a chef dock icon. Each Update resets the indicator
 * state holders and then switches on only the ones the given badges call for. An expiry badge
 * starts a countdown driven by the frame pulse. Each tick of that countdown rewrites the
 * remaining-time text and picks a label state, and when the countdown stops the icon moves to the
 * expired badge without another Update. Dispose detaches both countdown handlers and releases the
 * countdown.
 */
using System;
using System.Collections.Generic;
using BB.Features.Chef.Common.Indicators;
using BB.Features.FeaturedDocks.Models;
using static BB.Features.FeaturedDocks.Models.CardInfo;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.External.FeaturedDocks
{
    internal class ChefDockIconBadgesComponent : IChefDockIconBadgesComponent
    {
        private readonly IControlComponentHolder _readyToCookIndicationState;
        private readonly IControlComponentHolder _firstDishArrowState;
        private readonly IControlComponentHolder _chefExpiredState;
        private readonly IControlComponentHolder _chefExpiredLabelState;
        private readonly IControlComponentHolder _firstTimeReadyToCookIndicationState;

        private readonly AbstractTextRendererNode _chefExpiredTimeText;
        /// <summary>
        /// One countdown is shared across all Update calls: Reset clears it on every call, and only
        /// an ExpiredIn badge starts it again.
        /// </summary>
        private readonly Countdown _chefExpirationCountdown;
        
        public ChefDockIconBadgesComponent(ContainerNode rootNode)
        {
            _readyToCookIndicationState = rootNode.FindById<IControlComponentHolder>("banner_new_indicator");
            _firstDishArrowState = rootNode.FindById<IControlComponentHolder>("arrow_mc");
            _firstTimeReadyToCookIndicationState = rootNode.FindById<IControlComponentHolder>("mft_tip");
            _chefExpiredState = rootNode.FindById<IControlComponentHolder>("expired_asset");
            _chefExpiredLabelState = rootNode.FindById<IControlComponentHolder>("tf_expires");

            _chefExpiredTimeText = rootNode.FindById<AbstractTextRendererNode>("tf_time");
            // The handlers attached here stay for the component's lifetime and are removed only in
            // Dispose.
            _chefExpirationCountdown = new Countdown(rootNode.GetFramePulse(), 1000f, 1000f);
            _chefExpirationCountdown.Updated += OnExpirationCountdownUpdated;
            _chefExpirationCountdown.Stopped += OnExpirationCountdownStopped;
        }

        /// <summary>
        /// Badges that write the same state holder override each other in collection order. For
        /// example, Arrow followed by Label leaves the banner in "show", while Label followed by
        /// Arrow leaves it in "show_new".
        /// </summary>
        public void Update(IReadOnlyCollection<Badge> badges)
        {
            // Each call starts from default states so badges absent from this set disappear,
            // including a running expiry timer.
            Reset();
            
            foreach (Badge b in badges)
            {
                switch (b.Type)
                {
                    // An Arrow badge shows both the first-dish arrow and the "show_new" banner, so
                    // it never needs a separate New badge.
                    case BadgeType.Arrow:
                        ShowFirstDishArrow();
                        ShowJustReadyToCookIndication();
                        break;
                    
                    case BadgeType.New:
                        ShowJustReadyToCookIndication();
                        break;
                    
                    case BadgeType.Label:
                        ShowReadyToCookIndication();
                        break;
                    
                    // AsExpiredIn reads the target time from the badge. If an Expired badge comes
                    // later in the same set, the holder shows "badge" while the countdown keeps
                    // running, and its stop sets "badge" again.
                    case BadgeType.ExpiredIn:
                        ShowTimer(b.AsExpiredIn().Time);
                        break;
                    case BadgeType.Expired:
                        ShowExpired();
                        break;
                    
                    case BadgeType.CookFirstTime:
                        ShowReadyToCookFirstTimeIndication();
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

        /// <summary>
        /// The expiry label holder and the time text are left as they are here; they change only on
        /// the next countdown tick.
        /// </summary>
        private void Reset()
        {
            _readyToCookIndicationState.ToState("default");
            _firstDishArrowState.ToState("default");
            // The first-time tip resets to "hide", unlike the others, which reset to "default".
            _firstTimeReadyToCookIndicationState.ToState("hide");
            _chefExpiredState.ToState("default");
            _chefExpirationCountdown.Reset();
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
            _firstTimeReadyToCookIndicationState.ToState("show_new");
        }

        private void ShowFirstDishArrow()
        {
            _firstDishArrowState.ToState("show");
        }
        
        private void ShowTimer(DateTime time)
        {
            _chefExpiredState.ToState("timer");
            _chefExpirationCountdown.Start(time);
        }
        
        private void ShowExpired()
        {
            _chefExpiredState.ToState("badge");
        }

        /// <summary>
        /// The label depends on whole days left. With 10 days left, Days is 10 and the label is
        /// "expires". With exactly 7 days or 3 days left, Days is not greater than 7, so the label
        /// is "expires_in".
        /// </summary>
        private void OnExpirationCountdownUpdated(TimeSpan timeSpan)
        {
            _chefExpiredTimeText.SetText(timeSpan.ToMajorAndMinorDescriptionString());
            _chefExpiredLabelState.ToState(timeSpan.Days > 7 ? "expires" : "expires_in");
        }
        
        /// <summary>
        /// When the countdown ends, the timer state switches to the expired badge with no new badge
        /// set needed.
        /// </summary>
        private void OnExpirationCountdownStopped(TimeSpan time)
        {
            ShowExpired();
        }
    }
}
