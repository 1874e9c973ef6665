/*
 * Rotates through badges for the current city's active boosts that are marked for the indication
 * area, keeping one badge on the canvas at a time. OnStart shows the first boost statically and
 * then starts two self-rescheduling timers. A one-second check refreshes the countdown or switches
 * away from an expired boost. A configurable timeout moves to the next boost. Each timer captures
 * StopToken before awaiting and does not reschedule if a stop came in meanwhile. Badge views are
 * built once per boost type, cached across stop and start, and disposed only in OnDispose, while
 * _isBadgesChanging keeps the two timers from switching at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Badges.Common;
using BB.Features.Badges.Views;
using BB.Features.Boosts;
using BB.Features.Boosts.Models;
using BB.Bingo.Common.Session;
using BB.Bingo.Common.Utils;
using BB.Bingo.Room.Common.Events;
using DynamicConfig;
using JetBrains.Annotations;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.RoundEvents.EventsBadge
{
    /// <summary>
    /// Шоует по очереди бейджи с бустами. Если нет бустов, то не показывает никаких бейджей
    /// </summary>
    [UsedImplicitly]
    internal class BoostsBadgeController : ControllerBase
    {
        /// <summary>
        /// One view per boost type, reused on later rotations and restarts, because OnStop only
        /// detaches views and leaves them in the map.
        /// </summary>
        private readonly Dictionary<BoostType, IBoostBadgeView> _badgesMap = 
            new Dictionary<BoostType, IBoostBadgeView>();
        
        /// <summary>
        /// Delay in milliseconds between rotations to the next boost, read from dynamic config.
        /// </summary>
        private readonly int _badgesTimeoutMs;
        /// <summary>
        /// Remaining-seconds threshold below which the badge background changes from Colored to
        /// Transp.
        /// </summary>
        private readonly int _boostCriticalTimeS;
        private readonly IBadgeViewFactory _badgeViewFactory;
        private readonly IBoostsManager _boostsManager;
        private readonly IBingoSession _bingoSession;
        private readonly BingoEventAggregator _eventAgreggator;

        /// <summary>
        /// Boost whose badge is on screen; null means none, which makes both timers return early
        /// and stop rescheduling.
        /// </summary>
        private BoostModel _activeBoost;
        
        /// <summary>
        /// Round-robin cursor into the filtered boost list; starting at -1 makes the first pick
        /// index 0.
        /// </summary>
        private int _currentIndex = -1;
        /// <summary>
        /// True while TryChangeBadgeAsync is awaiting show or hide animations; it blocks a second
        /// switch and the countdown refresh.
        /// </summary>
        private bool _isBadgesChanging;
        private AbstractIntervalAction _checkBoostTimeAction;
        private AbstractIntervalAction _badgeTimeOutAction;

        public BoostsBadgeController(
            IBadgeViewFactory badgeViewFactory,
            IBoostsManager boostsManager,
            IBingoSession bingoSession,
            BingoEventAggregator eventAgreggator,
            IDynamicConfig dynamicConfig)
        {
            _badgeViewFactory = badgeViewFactory;
            _boostsManager = boostsManager;
            _bingoSession = bingoSession;
            _eventAgreggator = eventAgreggator;
            _badgesTimeoutMs = dynamicConfig.Get<int>("bingo_game:boost_badges_timeout_ms");
            _boostCriticalTimeS = dynamicConfig.Get<int>("boosts:global_boost_critical_seconds");
        }


        private bool IsAnyBoostActive => _activeBoost != null;
        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
          
        }

        protected override void OnDispose()
        {
            foreach (IBoostBadgeView badgeView in _badgesMap.Values)
            {
                badgeView.Dispose();
            }
        }

          /// <summary>
          /// With no qualifying boost at start, nothing is shown and only the rotation timer
          /// starts. That timer then fires once, finds no active boost and ends.
          /// </summary>
          protected override async void OnStart()
        {
            if (TryGetPriorityBoost(out _activeBoost))
            {
                await ShowBadgeAsync(_activeBoost, isStatic: true);
                _checkBoostTimeAction = ActionsUtils.StartTimeOutAction(
                    CheckBoostTime,
                    1000,
                    ViewContext.View.GetFramePulse());
            }

            _badgeTimeOutAction = ActionsUtils.StartTimeOutAction(
                OnBadgeTimeOut,
                _badgesTimeoutMs,
                ViewContext.View.GetFramePulse());
        }

        /// <summary>
        /// Resetting the flag matters because a stop during an awaited switch would otherwise leave
        /// it true and block every switch after a restart.
        /// </summary>
        protected override void OnStop()
        {
            _checkBoostTimeAction?.End();
            _badgeTimeOutAction?.End();
            
            _isBadgesChanging = false;

            // Only badges attached to a parent are unloaded; the view objects stay cached for the
            // next start.
            foreach (IBoostBadgeView boostBadge in _badgesMap.Values.Where(v => v.HasParent()))
            {
                boostBadge.RemoveFromParent(ComponentRemoveMode.Unload);
            }
        }

        /// <summary>
        /// Returns without rescheduling when no boost is active, so the rotation chain ends there.
        /// </summary>
        private async void OnBadgeTimeOut()
        {
            if (!IsAnyBoostActive)
            {
                return;
            }

            var stopToken = StopToken;
            await TryChangeBadgeAsync();

            if (stopToken.IsCancellationRequested)
            {
                return;
            }
            
            _badgeTimeOutAction = ActionsUtils.StartTimeOutAction(
                OnBadgeTimeOut,
                _badgesTimeoutMs,
                ViewContext.View.GetFramePulse());
        }
        
        /// <summary>
        /// Runs every 1000 ms while a boost is active and reschedules itself, including after an
        /// expiry switch that left the controller running.
        /// </summary>
        private async void CheckBoostTime()
        {
            if (!IsAnyBoostActive)
            {
                return;
            }
            
            if (_activeBoost.Expired)
            {
                var stopToken = StopToken;
                await TryChangeBadgeAsync();

                if (stopToken.IsCancellationRequested)
                {
                    return;
                }
            }
            else if(!_isBadgesChanging)
            {
                // Skipped while a switch is running, so the countdown is not written to a badge
                // that is about to be hidden.
                UpdateBoostData(_badgesMap[_activeBoost.Type], _activeBoost);
            }

            _checkBoostTimeAction = ActionsUtils.StartTimeOutAction(
                CheckBoostTime,
                1000,
                ViewContext.View.GetFramePulse());
        }
        
        /// <summary>
        /// Example: boosts [A, B] with A shown at index 0. The cursor moves to 1 and picks B. B
        /// animates in before A animates out. If the pick has the same type, as with a single
        /// boost, no animation runs and only the model is replaced. If the list is empty,
        /// _activeBoost becomes null.
        /// </summary>
        private async Task TryChangeBadgeAsync()
        {
            if (_isBadgesChanging || !IsAnyBoostActive)
            {
                return;
            }

            _isBadgesChanging = true;

            if (TryGetPriorityBoost(out BoostModel toBoost) && _activeBoost.Type != toBoost.Type)
            {
                await ShowBadgeAsync(toBoost, false);
                await HideBadgeAsync(_activeBoost.Type);
            }

            // Assigned even when the type is unchanged, so the one-second check reads the fresh
            // model's Expiration.
            _activeBoost = toBoost;
            _isBadgesChanging = false;
        }


    

        private async Task ShowBadgeAsync(BoostModel boostModel, bool isStatic)
        {
            IBoostBadgeView badge = await GetBadgeAsync(boostModel.Type);

            // A stop during badge creation means the badge must not be attached or announced.
            if (StopToken.IsCancellationRequested)
            {
                return;
            }

            Canvas.AddChild(badge);

            UpdateBoostData(badge, boostModel);
            
            if (isStatic)
            {
                badge.ShowStatic();    
            }
            else
            {
                badge.ShowAppearanceAnimation();
            }

            // Raised after the badge is attached and filled, for both the static and the animated
            // show.
            _eventAgreggator.Room.BoostBadgeShowed.Raise(boostModel);
        }

        private async Task HideBadgeAsync(BoostType boostType)
        {
            IBoostBadgeView badge = _badgesMap[boostType];
            // The hide animation finishes before removal, so the outgoing badge stays visible
            // while it animates.
            await badge.ShowHideAnimationAsync();

            Canvas.RemoveChild(badge, ComponentRemoveMode.Unload);
        }

        /// <summary>
        /// Each call advances the cursor and wraps it. Example: with three boosts and the cursor at
        /// 2, it becomes 3, which is greater than 2, so it resets to 0. If the list shrank below
        /// the cursor, it also wraps to 0. An empty list leaves the cursor unchanged and returns
        /// false.
        /// </summary>
        private bool TryGetPriorityBoost(out BoostModel model)
        {
            model = null;

            List<BoostModel> models = _boostsManager
                .GetActiveCityBoosts(_bingoSession.City.Id)
                .Where(b => b.AvailableInBcsIndicationArea)
                .ToList();

            if (models.Count > 0)
            {
                _currentIndex++;

                if (_currentIndex > models.Count - 1)
                {
                    _currentIndex = 0;
                }

                model = models[_currentIndex];
            }

            return model != null;
        }
        
         /// <summary>
         /// On a cache miss the view is created. If the controller died during the await, the new
         /// view is disposed, null is returned and nothing is cached.
         /// </summary>
         private async Task<IBoostBadgeView> GetBadgeAsync(BoostType boostType)
        {
            if (!_badgesMap.TryGetValue(boostType, out IBoostBadgeView badge))
            {
                badge = await CreateBoostBadgeAsync(boostType);

                if (!IsControllerAlive)
                {
                    badge.Dispose();

                    return null;
                }

                _badgesMap.Add(boostType, badge);
            }

            return badge;
        }

        /// <summary>
        /// Creation is synchronous and is wrapped in a completed task. The view is scaled to fill
        /// the canvas before it is first added.
        /// </summary>
        private Task<IBoostBadgeView> CreateBoostBadgeAsync(BoostType boostType)
        {
            IBoostBadgeView boostBadgeView = _badgeViewFactory.CreateBoostBadge(boostType);
            boostBadgeView.Scale(Canvas, StretchMode.Fill, StretchDirection.Forward);

            return Task.FromResult(boostBadgeView);
        }
        
        private void UpdateBoostData(IBoostBadgeView view, BoostModel model)
        {
            // The cast truncates toward zero and goes negative after expiration. Example with a
            // threshold of 60: 59.9 s gives 59, which is below 60, so Transp; 60.5 s gives 60, so
            // Colored.
            long secondsUntilExpire = (long) (model.Expiration - Time.Now).TotalSeconds;

            view.SetTimeLeft(secondsUntilExpire);
            view.BackStyle = secondsUntilExpire < _boostCriticalTimeS 
                ? BoostBackgroundStyleType.Transp
                : BoostBackgroundStyleType.Colored;
        }
    }
}
