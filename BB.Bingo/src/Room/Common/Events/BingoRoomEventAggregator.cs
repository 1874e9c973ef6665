/*
 * Acts as a shared hub of room event channels: publishers raise and subscribers listen on the same
 * readonly source fields, so both sides must hold the same aggregator instance. Each source is
 * created once by a field initializer and never replaced, so subscriptions made early stay
 * attached for the instance's lifetime. Related channels are grouped into nested aggregators for
 * round statistics, the pre-game rack, the round summary and bundle selection, each reached
 * through a get-only property. State-like values such as round state, called balls, counters and
 * the round timer use historical sources, while one-off notifications use plain sources.
 */
#region

using System.Collections.Generic;
using BB.Bingo.Common.Exception;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Round.Balls;
using BB.Bingo.Room.Round.Common.Models;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Bingo.RoomBasis.PowerUps.Common.Models;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.Mods.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Models;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views;
using BB.Features.BingoGame;
using BB.Features.Boosts.Models;
using BB.Features.PowerUps.Models;
using BB.UI.ScrollBehavior;
using Core.Events;

#endregion

namespace BB.Bingo.Room.Common.Events
{
    internal class BingoRoomEventAggregator
    {
        /// <summary>
        /// Groups the round counters; each counter is its own int channel, so a listener for one
        /// count does not see changes to the others.
        /// </summary>
        public class BingoRoundStatisticEventsAggregator
        {
            public readonly HistoricalEventSource<int> PlayersToStartChanged = new HistoricalEventSource<int>();
            public readonly HistoricalEventSource<int> BallToStartChanged = new HistoricalEventSource<int>();
            public readonly HistoricalEventSource<int> BingosLeftChanged = new HistoricalEventSource<int>();
            public readonly HistoricalEventSource<int> RoundPlayersCountChanged = new HistoricalEventSource<int>();
            public readonly HistoricalEventSource<int> CardsCountChanged = new HistoricalEventSource<int>();
            public readonly HistoricalEventSource<int> PlayersCountChanged = new HistoricalEventSource<int>();

            /// <summary>
            /// Nested one level deeper and reached as BingoRoundStatistic.RoundTimer; it is created
            /// once together with its parent group.
            /// </summary>
            public BingoRoundTimer RoundTimer { get; } = new BingoRoundTimer();

            public class BingoRoundTimer
            {
                public readonly HistoricalEventSource<int> Updated = new HistoricalEventSource<int>();
                public readonly HistoricalEventSource<int> Started = new HistoricalEventSource<int>();
                /// <summary>
                /// Completed carries no payload, unlike Updated and Started, which carry an int.
                /// </summary>
                public readonly HistoricalEventSource Completed = new HistoricalEventSource();
            }
        }

        public class PreGameRackEventsAggregator
        {
            /// <summary>
            /// ModsChanged and ModsUpdate both carry PreGameRackModFlags but are separate sources;
            /// raising one does not notify listeners of the other.
            /// </summary>
            public readonly EventSource<PreGameRackModFlags> ModsChanged = new EventSource<PreGameRackModFlags>();
            public readonly EventSource<PreGameRackModFlags> ModsUpdate = new EventSource<PreGameRackModFlags>();
        }

        public class RoundSummaryEventsAggregator
        {
            /// <summary>
            /// Three payload-less stages, each a separate source, so a listener to Completed is not
            /// told about Starting or Started.
            /// </summary>
            public readonly EventSource Starting = new EventSource();
            public readonly EventSource Started = new EventSource();
            public readonly EventSource Completed = new EventSource();
        }

        public class SelectBundlesModeEventsAggregator
        {
            public readonly EventSource<ModeChangedModel> ModeUpdated = new EventSource<ModeChangedModel>();
            public readonly EventSource<ModeChangedModel> ModeSwitched = new EventSource<ModeChangedModel>();
        }

        /// <summary>
        /// Top-level channels follow; paired names such as CardUnfreezing and CardUnfreezed, or
        /// ValidDaub and ValidDaubProcessed, are separate sources that must each be raised on their
        /// own.
        /// </summary>
        public readonly HistoricalEventSource<BingoRoundState> RoundStateChanged = new HistoricalEventSource<BingoRoundState>();
        public readonly HistoricalEventSource<BingoBall> BallCalled = new HistoricalEventSource<BingoBall>();
        public readonly HistoricalEventSource<PushedBall> BallPushed = new HistoricalEventSource<PushedBall>();
        public readonly HistoricalEventSource<BingoBall> BallReplayed = new HistoricalEventSource<BingoBall>();
        public readonly EventSource CardsBought = new EventSource();
        public readonly EventSource<int> CardsBuying = new EventSource<int>();
        public readonly EventSource<int> CardUnfreezing = new EventSource<int>();
        public readonly EventSource<int> CardUnfreezed = new EventSource<int>();
        /// <summary>
        /// Room errors travel as BingoGameException payloads on a source rather than being thrown,
        /// so listeners receive them as ordinary event data.
        /// </summary>
        public readonly EventSource<BingoGameException> RoomError = new EventSource<BingoGameException>();
        public readonly EventSource RoomReconnect = new EventSource();
        public readonly EventSource OnShowBallsRack = new EventSource();
        public readonly EventSource OnShowCardsRack = new EventSource();
        public readonly EventSource<PowerUpType> OnPowerUpFired = new EventSource<PowerUpType>();
        public readonly EventSource<PowerUpType> OnPowerUpStoped = new EventSource<PowerUpType>();
        public readonly HistoricalEventSource<ICardCell> ValidDaub = new HistoricalEventSource<ICardCell>();
        public readonly HistoricalEventSource<ICardCell> ValidDaubProcessed = new HistoricalEventSource<ICardCell>();
        public readonly EventSource<CellModModel> ModCollected = new EventSource<CellModModel>();
        public readonly EventSource<BoostModel> BoostBadgeShowed = new EventSource<BoostModel>();
        public readonly EventSource UserRoundStarting = new EventSource();
        /// <summary>
        /// Card lists are typed as read-only interfaces, which expose no add or remove members to
        /// listeners.
        /// </summary>
        public readonly EventSource<IReadOnlyList<IBingoCard>> BingoCardsLoaded = new EventSource<IReadOnlyList<IBingoCard>>();
        public readonly EventSource<PaginalScrollBehavior> BingoCardsScrollBehaviorCreated = new EventSource<PaginalScrollBehavior>();
        public readonly HistoricalEventSource<IReadOnlyList<IPreviewCardView>> PreviewCardsLoaded = new HistoricalEventSource<IReadOnlyList<IPreviewCardView>>();
        public readonly HistoricalEventSource<IReadOnlyCollection<IBingoCard>> RoundCardsActivated = new HistoricalEventSource<IReadOnlyCollection<IBingoCard>>();
        public readonly EventSource<BBRewardSummaryDataModel> RewardReceived = new EventSource<BBRewardSummaryDataModel>();
        public readonly EventSource EndRoundFlowCompleted = new EventSource();
        public readonly EventSource<BingoCardDataModel[]> BingoCardsConfigReceived = new EventSource<BingoCardDataModel[]>();
        public readonly EventSource<BingoPowerupChargerDataModel> PowerUpsChargerConfigReceived = new EventSource<BingoPowerupChargerDataModel>();
        /// <summary>
        /// PurchaseBundlesModeSwitched carries an int, while SelectBundles.ModeSwitched carries a
        /// ModeChangedModel; they are distinct sources.
        /// </summary>
        public readonly EventSource<int> PurchaseBundlesModeSwitched = new EventSource<int>();
        public readonly EventSource PurchaseBundlesTutorialStarted = new EventSource();
        public readonly EventSource PurchaseBundlesTutorialCompleted = new EventSource();
        public readonly EventSource<PreGameRackTabs> PurchaseBundlesRackTabChanged = new EventSource<PreGameRackTabs>();
        public readonly EventSource CardsScrollFinished = new EventSource();
        public readonly EventSource<BingoUserState> UserStateChanged = new EventSource<BingoUserState>();
        public readonly EventSource EndRoundOverlapsStarted = new EventSource();
        public readonly EventSource EndRoundOverlapsCompleted = new EventSource();
        public readonly EventSource<IPurchaseBundlesInfoPage> PurchaseBundlesInfoPageLoaded = new EventSource<IPurchaseBundlesInfoPage>();

        /// <summary>
        /// Group properties are get-only with initializers, so each group is built once with the
        /// aggregator and cannot be swapped out.
        /// </summary>
        public BingoRoundStatisticEventsAggregator BingoRoundStatistic { get; } = new BingoRoundStatisticEventsAggregator();
        public PreGameRackEventsAggregator PreGameRack { get; } = new PreGameRackEventsAggregator();
        public RoundSummaryEventsAggregator RoundSummary { get; } = new RoundSummaryEventsAggregator();
        public SelectBundlesModeEventsAggregator SelectBundles { get; } = new SelectBundlesModeEventsAggregator();
    }
}
