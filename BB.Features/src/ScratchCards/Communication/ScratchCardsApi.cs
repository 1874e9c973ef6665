/*
 * Wraps four server calls for the scratch-card feature, each sent through an injected request
 * conveyor to a fixed RPC path, and defines the request and response shapes those calls carry.
 * Every request inherits the session id and challenge id fields from a shared base, and every call
 * builds its request inside a lambda handed to the conveyor. The spend response also flattens the
 * rewards it carries into one sequence through IDataEnumerator, so callers can process granted
 * rewards without knowing which field holds each list. The Dto namespace holds the nested card,
 * paytable, progression and milestone shapes these responses reference.
 */
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Features.Communication.Common.Model;
using BB.Utils;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Features.ScratchCards.Communication
{
    /// <summary>
    /// Holds no mutable state of its own; each method reads the session id from the shared
    /// ServerSession and returns the conveyor's task directly, so it completes or faults exactly as
    /// the conveyor's does.
    /// </summary>
    internal class ScratchCardsApi : IScratchCardsApi
    {
        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _requestConveyor;

        public ScratchCardsApi(ServerSession serverSession, IRequestConveyor requestConveyor)
        {
            _serverSession = serverSession;
            _requestConveyor = requestConveyor;
        }

        /// <summary>
        /// The RPC addresses are static, so each is created once for the type and shared by all
        /// instances, and each gets its own ServerCommunicator.
        /// </summary>
        private static readonly RpcAddress GetDataRpc = new RpcAddress(new ServerCommunicator(), "saveUp/revealGetCards");
        public Task<ScratchCardsGetDataResponse> GetDataAsync(int challengeId, bool ignoreFeatures = false)
        {
            // The request is passed as a factory rather than a built object, so SessionId is read
            // whenever the conveyor invokes the lambda, not when this method is called.
            return _requestConveyor.MakeRequestAsync<ScratchCardsGetDataResponse>(
                GetDataRpc,
                () => new ScratchCardsGetDataRequest
                {
                    sid = _serverSession.SessionId,
                    save_up_id = challengeId,
                    ignore_features = ignoreFeatures
                });
        }

        private static readonly RpcAddress SpendRpc = new RpcAddress(new ServerCommunicator(), "saveUp/revealPurchaseCard");
        /// <summary>
        /// The rewards granted by this spend come back in the response and can be read as one
        /// sequence through its Enumerate.
        /// </summary>
        public Task<ScratchCardsSpendResponse> SpendAsync(int challengeId, int cardNumber)
        {
            return _requestConveyor.MakeRequestAsync<ScratchCardsSpendResponse>(
                SpendRpc,
                () => new ScratchCardsSpendRequest
                {
                    sid = _serverSession.SessionId,
                    save_up_id = challengeId,
                    card_number = cardNumber
                });
        }

        private static readonly RpcAddress TutorialRpc = new RpcAddress(new ServerCommunicator(), "saveUp/revealTutorialImpression");
        public Task SendTutorialImpressionAsync(int challengeId)
        {
            // The response body is requested as object and the Task<object> is returned as a plain
            // Task, so callers only learn whether the call completed.
            return _requestConveyor.MakeRequestAsync<object>(
                TutorialRpc,
                () => new ScratchCardsTutorialImpressionRequest
                {
                    sid = _serverSession.SessionId,
                    save_up_id = challengeId
                });
        }

        private static readonly RpcAddress CloseRpc = new RpcAddress(new ServerCommunicator(), "saveUp/revealClose");
        /// <summary>
        /// The close response carries only feature data, which is handed back to the caller.
        /// </summary>
        public Task<ScratchCardsCloseResponse> ProcessCloseGameAsync(int challengeId)
        {
            return _requestConveyor.MakeRequestAsync<ScratchCardsCloseResponse>(
                CloseRpc,
                () => new ScratchCardsCloseRequest
                {
                    sid = _serverSession.SessionId,
                    save_up_id = challengeId
                });
        }
    }

    /// <summary>
    /// Shared by all four requests; the challenge id passed to each API method is stored in
    /// save_up_id.
    /// </summary>
    internal class ScratchCardsRequestBase : AuthenticatedRequestBase
    {
        public int type;
        public int save_up_id;
    }

    /// <summary>
    /// Carries GetDataAsync's optional flag, which is false unless the caller sets it.
    /// </summary>
    internal class ScratchCardsGetDataRequest : ScratchCardsRequestBase
    {
        public bool ignore_features;
    }

    /// <summary>
    /// Close and tutorial-impression requests send nothing beyond the base fields.
    /// </summary>
    internal class ScratchCardsCloseRequest : ScratchCardsRequestBase
    {
    }

    internal class ScratchCardsSpendRequest : ScratchCardsRequestBase
    {
        public int card_number;
    }

    internal class ScratchCardsTutorialImpressionRequest : ScratchCardsRequestBase
    {
    }

    /// <summary>
    /// status reuses the SaveUpGame status enum and features the featured-system DTO, so this
    /// response shares those areas' types.
    /// </summary>
    internal class ScratchCardsGetDataResponse
    {
        public int result;
        public int save_up_id;
        public Dto.ScratchCardsCardDto[] reveal_cards;
        public Dto.ScratchCardsTimerDto timer;
        public Dto.ScratchCardsDataDto game_data;
        public FeaturedSystem.Dto.FeatureDto[] features;
        public BB.Features.Communication.Rewards.Dto.RewardDto[] rotation_rewards;
        public SaveUpGame.SaveUpGameStatus status;
    }

    internal class ScratchCardsCloseResponse
    {
        public FeaturedSystem.Dto.FeatureDto[] features;
    }

    /// <summary>
    /// Implements IDataEnumerator so rewards spread across three separate fields can be read as one
    /// sequence.
    /// </summary>
    internal class ScratchCardsSpendResponse : IDataEnumerator<BB.Features.Communication.Rewards.Dto.RewardDto>
    {
        public int result;
        public int save_up_id;
        public int game_template_id;
        public Dto.ScratchCardsCardEntityDto[] tiles;
        public Dto.ScratchCardsSummaryItemDto[] outcome;
        public Dto.ScratchCardsPaytableItemDto[] pay_table;
        public Dto.ScratchCardsDataDto game_data;
        public Dto.ScratchCardsProgressiveRewardsDto progressive_rewards;
        public FeaturedSystem.Dto.FeatureDto[] features;
        public Feed.Dto.BragInfoDto brag_info;
        public BB.Features.Communication.Rewards.Dto.RewardDto[] rewards;
        public SaveUpGame.SaveUpGameStatus status;
        public int card_index;

        /// <summary>
        /// Yields in a fixed order: the current rewards of each outcome item, then
        /// progressive_rewards.rewards, then rewards; rewards_view and bcs_widget_rewards are not
        /// yielded. Nothing is deduplicated. Example: two outcome items with one current reward
        /// each, two progressive rewards and one plain reward give five items in that order. As an
        /// iterator, it reads the fields only while the caller enumerates.
        /// </summary>
        IEnumerable<BB.Features.Communication.Rewards.Dto.RewardDto> IDataEnumerator<BB.Features.Communication.Rewards.Dto.RewardDto>.Enumerate()
        {
            // Null or empty lists are skipped instead of throwing, and an outcome item whose
            // rewards object is null contributes nothing.
            if (!outcome.IsNullOrEmpty())
            {
                foreach (var outcomeItem in outcome)
                    if (outcomeItem.rewards != null && !outcomeItem.rewards.current.IsNullOrEmpty())
                        foreach (var outcomeReward in outcomeItem.rewards.current)
                            yield return outcomeReward;
            }

            // progressive_rewards itself is checked for null before its list is read.
            if (progressive_rewards != null && !progressive_rewards.rewards.IsNullOrEmpty())
                foreach (var progressiveReward in progressive_rewards.rewards)
                    yield return progressiveReward;

            if (!rewards.IsNullOrEmpty())
                foreach (var reward in rewards)
                    yield return reward;
        }
    }
}

namespace BB.Features.ScratchCards.Communication.Dto
{
    internal class ScratchCardsPromoBadgeDto
    {
        public BB.Features.Communication.Rewards.Dto.RewardDto[] rewards;
        /// <summary>
        /// Nullable, so a badge can arrive with no end time, which stays distinct from a zero
        /// value.
        /// </summary>
        public long? end_time;
    }
    
    internal class ScratchCardsCardDto
    {
        public int card_id;
        public string title;
        public int type;
        public int price;
        /// <summary>
        /// Nullable, so a card can carry a price with no previous price to show beside it.
        /// </summary>
        public int? old_price;
        public bool show_promo_badge;
        public ScratchCardsPromoBadgeDto promo_badge;
        public ScratchCardsPaytableItemDto[] pay_table;
        public BB.Features.Communication.Rewards.Dto.RewardDto[] max_win;
    }

    /// <summary>
    /// Same shape as ScratchCardsPaytableItemDto: a set of tile entities and the rewards that go
    /// with them.
    /// </summary>
    internal class ScratchCardsOutcomeItemDto
    {
        public ScratchCardsCardEntityDto[] entities;
        public BB.Features.Communication.Rewards.Dto.PromoRewardsDto rewards;
    }

    internal class ScratchCardsPaytableItemDto
    {
        public ScratchCardsCardEntityDto[] entities;
        public BB.Features.Communication.Rewards.Dto.PromoRewardsDto rewards;
    }

    internal class ScratchCardsProgressiveRewardsDto
    {
        public BB.Features.Communication.Rewards.Dto.RewardDto[] rewards_view;
        public BB.Features.Communication.Rewards.Dto.RewardDto[] rewards;
        public ScratchCardsWidgetRewardsDto bcs_widget_rewards;
    }

    internal class ScratchCardsCardEntityDto
    {
        public string type;
        public BB.Features.Communication.Rewards.Dto.RewardDto reward;
    }

    internal class ScratchCardsDataDto
    {
        public int balance;
        public int theme_id;
        public bool tutorial_seen;
        public ScratchCardsProgressionDto progression;
        /// <summary>
        /// Deserialized straight into the ScratchCardsCardType model enum rather than kept as a raw
        /// number.
        /// </summary>
        public Models.ScratchCardsCardType max_available_card_order;
    }

    public class ScratchCardsProgressionDto
    {
        public ScratchCardsRoundDto round;
        public ScratchCardsMilestoneDto[] milestones;
        public ScratchCardsLevelDto level;
        public int completed_count;
    }

    public class ScratchCardsRoundDto
    {
        public int number;
        public int progress;
    }
    
    public class ScratchCardsMilestoneDto
    {
        public int map_position;
        public bool is_active;
        public bool is_completed;
        public BB.Features.Communication.Rewards.Dto.RewardDto[] rewards;
        public BB.Features.Communication.Rewards.Dto.RewardDto[] progress_bar_rewards;
    }

    public class ScratchCardsLevelDto
    {
        public int number;
        public int progress;
    }
}
