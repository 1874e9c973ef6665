/*
 * Shows one badge controller in its canvas, chosen from the room's pre-game rack mod flags. The
 * flags are reduced to a single tab key by the configured show order. The base multi-tab
 * controller then activates that tab, whose controller is created by type from the static map with
 * this controller's view context and canvas. It starts on the None tab, syncs to the provider's
 * current mods on start, and then follows mods-changed events until stopped.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomBasis.PreGameRack.Mods.Common;
using BB.Controllers;
using BB.Controllers.MultiTab;
using BB.Features.Badges;

namespace BB.Bingo.RoomModules.RoundEvents.EventsBadge
{
    internal class RoundEventsBadgeController :
        MultiTabControllerWithResultBase<PreGameRackModFlags>
    {
        /// <summary>
        /// Every key GetTabKey can return must be here, or the dictionary indexer throws; None maps
        /// to the empty badge.
        /// </summary>
        private static readonly Dictionary<PreGameRackModFlags, Type> TabKeyToControllerTypeMapper =
            new Dictionary<PreGameRackModFlags, Type>
            {
                {PreGameRackModFlags.RoomFeatureEvent, typeof(FeatureEventsBadgeController)},
                {PreGameRackModFlags.FreeRound, typeof(FreeRoundBadgeController)},
                {PreGameRackModFlags.Quest, typeof(QuestsBadgeController)},
                {PreGameRackModFlags.Sale, typeof(SaleBadgeController)},
                {PreGameRackModFlags.Boost, typeof(BoostsBadgeController)},
                {PreGameRackModFlags.None, typeof(EmptyBadgeController)}
            };

        private readonly IControllerFactory _controllerFactory;
        private readonly BingoEventAggregator _eventsAggregator;
        private readonly IPreGameRackModsProvider _roomModsProvider;
        /// <summary>
        /// Priority order: the first flag found active becomes the tab.
        /// </summary>
        private readonly PreGameRackModFlags[] _roomModsShowOrder;
        /// <summary>
        /// Holds the tab key last activated; set in OnTabActivated.
        /// </summary>
        private PreGameRackModFlags _currentRoomMods;

        public RoundEventsBadgeController(Parameters parameters,
            IControllerFactory controllerFactory, BingoEventAggregator eventsAggregator,
            IPreGameRackModsProvider roomModsProvider) : base(new BadgesTabConfigurationsProvider())
        {
            _roomModsShowOrder = parameters.RoomModsShowOrder;
            _controllerFactory = controllerFactory;
            _eventsAggregator = eventsAggregator;
            _roomModsProvider = roomModsProvider;
        }

        protected override void OnDisposeInternal()
        {
        }

        protected override void OnInitialize()
            => ActivateInitialTab(PreGameRackModFlags.None);

        protected override async void OnStart()
        {
            var roomMods = _roomModsProvider.GetRoomMods();
            if (_currentRoomMods != roomMods)
                await SetRoomModAsync(roomMods);

            // If the controller died during the await, it does not subscribe.
            if (!IsControllerAlive)
                return;

            // Subscribing only after the initial sync means that activation is not raced by an
            // event.
            _eventsAggregator.Room.PreGameRack.ModsChanged.Subscribe(OnRoomModsChanged);
        }

        protected override void OnStop()
        {
            _eventsAggregator.Room.PreGameRack.ModsChanged.Unsubscribe(OnRoomModsChanged);
        }

        protected override IControllerBuilder GetControllerBuilder(
            PreGameRackModFlags tabKey, bool isInitial) =>
            _controllerFactory.CreateExByType<ControllerBase>(TabKeyToControllerTypeMapper[tabKey])
                .WithContext(ViewContext)
                .WithCanvas(Canvas);

        protected override void OnTabActivated(PreGameRackModFlags roomMods)
        {
            _currentRoomMods = roomMods;
            // The key is recorded before the base handles activation.
            base.OnTabActivated(roomMods);
        }

        private async void OnRoomModsChanged(PreGameRackModFlags roomMods)
        {
            await SetRoomModAsync(roomMods);
        }

        private Task SetRoomModAsync(PreGameRackModFlags roomMods) =>
            ActivateTabAsync(GetTabKey(roomMods));

        /// <summary>
        /// Example: with order [Quest, Sale] and mods where Sale and Boost are active, Quest is
        /// skipped, so Sale is returned. If nothing in the order is active, the result is None.
        /// </summary>
        private PreGameRackModFlags GetTabKey(PreGameRackModFlags roomMods)
        {
            foreach (var m in _roomModsShowOrder)
            {
                if (roomMods.ContainActive(m))
                    return m;
            }

            return PreGameRackModFlags.None;
        }

        internal class Parameters
        {
            /// <summary>
            /// Supplied by the caller; only flags listed here can select a tab.
            /// </summary>
            public readonly PreGameRackModFlags[] RoomModsShowOrder;

            public Parameters(PreGameRackModFlags[] roomModsShowOrder)
            {
                RoomModsShowOrder = roomModsShowOrder;
            }
        }
    }
}
