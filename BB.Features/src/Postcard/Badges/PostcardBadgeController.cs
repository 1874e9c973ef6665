/*
 * Keeps one badge tab on a city postcard in step with the city's state. OnInitialize opens the
 * default tab. The OnStart loop then keeps asking GetBadgeType which badge should show and when it
 * expires, switches tabs if the answer differs from _currentBadge, and sleeps until that expiry.
 * Switching goes through the base class, which asks GetControllerBuilder for a child controller
 * from _createControllerMapper and reports back through OnTabActivated. The city id in Parameters
 * picks the events provider and city facade and is passed on to every child badge controller.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Controllers;
using BB.Controllers.MultiTab;
using BB.Features.Badges;
using BB.Features.CityEvents;
using BB.Features.CityEvents.Models;
using BB.Features.CityFreeRounds;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Core;
using Ioc;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Postcard.Badges
{
    internal class PostcardBadgeController
        : MultiTabControllerWithResultBase<BadgeType>
    {
        private readonly Parameters _parameters;
        private readonly IControllerFactory _controllerFactory;
        private readonly FreeRoundRewardFacade _freeRoundRewardFacade;
        private readonly ICityEventsProvider _cityEventsProvider;
        private readonly Features.City.ICityFacade _cityFacade;
        /// <summary>
        /// Maps each badge type to a builder factory. GetControllerBuilder indexes it directly, so
        /// every value that GetBadgeType or GetDefaultBadgeType can return needs an entry here, and
        /// all five do.
        /// </summary>
        private readonly Dictionary<BadgeType, Func<PostcardBadgeParameters, IControllerBuilder>>
            _createControllerMapper;

        /// <summary>
        /// The last activated tab, set in OnInitialize and OnTabActivated. The loop compares
        /// against it so it doesn't reactivate the badge already shown.
        /// </summary>
        private BadgeType _currentBadge;

        public PostcardBadgeController(
            Parameters parameters,
            IControllerFactory controllerFactory,
            Func<int, ICityEventsProvider> cityEventsProviderFactory,
            Func<int, Features.City.ICityFacade> cityFacadeFactory,
            FreeRoundRewardFacade freeRoundRewardFacade)
            : base(new BadgesTabConfigurationsProvider())
        {
            _parameters = parameters;
            _controllerFactory = controllerFactory;
            _cityEventsProvider = cityEventsProviderFactory(parameters.CityId);
            _cityFacade = cityFacadeFactory(parameters.CityId);
            _freeRoundRewardFacade = freeRoundRewardFacade;
            _createControllerMapper
                = new Dictionary<BadgeType, Func<PostcardBadgeParameters, IControllerBuilder>>
                {
                    {BadgeType.RoomEvent, CreateBadgeController<PostcardEventsBadgeController>},
                    {BadgeType.PostcardFreeRound, CreateBadgeController<FreeRoundBadgeController>},
                    {BadgeType.Bonus, CreateBadgeController<BonusBadgeController>},
                    {BadgeType.ClosingSoon, CreateBadgeController<ClosingSoonBadgeController>},
                    {BadgeType.None, CreateBadgeController<EmptyBadgeController>}
                };
        }

        protected override void OnInitialize()
        {
            _currentBadge = GetDefaultBadgeType();
            ActivateInitialTab(_currentBadge);
        }

        protected override async void OnStart()
        {
            while (IsControllerAlive)
            {
                var badgeType = GetBadgeType(out var expirationTime);
                if (badgeType != _currentBadge)
                {
                    await ActivateTabAsync(badgeType);
                    // The controller can stop while the tab switch is awaited, and returning here
                    // keeps the loop from going on with a stopped controller.
                    if (!IsControllerAlive)
                    {
                        return;
                    }
                }

                // Sleeps until the badge's expiry. An expiry already past, or the 0 given when no
                // timed badge applies, yields a non-positive gap and falls back to 1000. For
                // example, expiry 0 minus any current timestamp is negative, so the loop rechecks
                // after 1000.
                var waitTime = expirationTime - Time.UnixTimestamp;
                await (new DelayIntervalAction(waitTime > 0 ? (int) waitTime : 1000))
                    .StartActionAsync(Canvas.GetFramePulse(), StopToken);
            }
        }

        protected override void OnStop()
        {
        }

        protected override IControllerBuilder GetControllerBuilder(BadgeType tabKey, bool isInitial)
        {
            return _createControllerMapper[tabKey](new PostcardBadgeParameters(_parameters.CityId));
        }

        private IControllerBuilder CreateBadgeController<TController>(
            PostcardBadgeParameters parameters)
            where TController : ControllerBase
        {
            // Resolves the badge controller type through the factory with this city's id and puts
            // it on this controller's canvas.
            return _controllerFactory
                .CreateEx<TController, PostcardBadgeParameters>(
                    new PostcardBadgeParameters(_parameters.CityId))
                .WithCanvas(Canvas);
        }

        protected override void OnTabActivated(BadgeType tabKey)
        {
            _currentBadge = tabKey;
        }

        private BadgeType GetBadgeType(out long expirationTime)
        {
            // Priority order is active city events first, then a free-round reward for this city,
            // then a time-limited city, and otherwise the default badge.
            if (_cityEventsProvider.HasEvents)
            {
                expirationTime = _cityEventsProvider.GetMinExpirationTime();
                return BadgeType.RoomEvent;
            }

            if (_freeRoundRewardFacade.TryGetFreeRoundReward(_parameters.CityId, out var reward))
            {
                expirationTime = reward.Options.DateExpiration;
                return BadgeType.PostcardFreeRound;
            }

            if (_cityFacade.IsTimeLimited)
            {
                expirationTime = _cityFacade.City.EndUnixTimestamp;
                return BadgeType.ClosingSoon;
            }

            expirationTime = 0;
            return GetDefaultBadgeType();
        }

        private BadgeType GetDefaultBadgeType()
        {
            return _parameters.IsBonus
                       ? BadgeType.Bonus
                       : BadgeType.None;
        }

        protected override void OnDisposeInternal()
        {
        }

        internal class Parameters
        {
            public readonly int CityId;
            public readonly bool IsBonus;

            public Parameters(int cityId, bool isBonus)
            {
                CityId = cityId;
                IsBonus = isBonus;
            }
        }
    }
}
