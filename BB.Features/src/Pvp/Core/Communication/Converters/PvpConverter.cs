/*
 * Turns PvP server DTOs into client models for lobby state, arena purchase, duel results, round
 * ends, closing and ticket purchase. Public Convert methods hand each response to private helpers
 * for users, profiles, stats, progress, milestones, arenas, paytables and multipliers. Rewards go
 * to the reward converter and feature lists to the feature factory. The session user id captured
 * at construction is the only shared state and is compared with incoming user ids to flag the
 * local player. Lobby and duel-results conversion call each other through refunds and recompletion
 * data, so one response can nest the other.
 */
using System.Collections.Generic;
using System.Linq;

using BB.Features.Common.Extension;
using BB.Features.Communication;
using BB.Features.Feed.Model;
using BB.Features.FeaturedSystem.Features;
using BB.Features.Models.Rewards;
using BB.Features.Pvp.Core.Communication.Dtos;
using BB.Features.Pvp.Core.Communication.Dtos.Impressions;
using BB.Features.Pvp.Core.Communication.Models;
using BB.Features.Pvp.Core.Models;
using BB.Features.Pvp.Duel.Communication.Dtos;
using BB.Features.Rewards.Converters;
using BB.Features.User.Avatar;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Features.Pvp.Core.Communication.Converters
{
    /// <summary>
    /// Maps PvP server responses to client models, marking which user is the local one.
    /// </summary>
    internal class PvpConverter : IPvpConverter
    {
        public PvpConverter(
            GameSession session,
            IRewardConverter rewardConverter,
            IFeatureFactory featureFactory)
        {
            _rewardConverter = rewardConverter;
            _featureFactory = featureFactory;
            // The user id is read once at construction, so the converter assumes the session user
            // stays the same for its lifetime.
            _userId = session.UserProfile.UserId;
        }

        public PvpArenaPurchaseModelBase ConvertToArenaPurchaseModel(PvpArenaPurchaseResponse dto)
        {
            // On NotEnoughPoints only missingPoints and features are used, since no match or
            // multiplier data is read.
            if (dto.status == PvpGameStatus.NotEnoughPoints)
            {
                return new InactivePvpArenaPurchaseModel(dto.status, dto.missingPoints, _featureFactory.CreateManySafe(dto.features));
            }

            // Every status except NotEnoughPoints reaches here, and ConvertToMultiplierModel reads
            // dto.multiplier without a null check, so such a response must carry a multiplier.
            return new PvpArenaPurchaseModel(
                dto.status,
                ConvertToMatchingModel(dto),
                ConvertToMultiplierModel(dto.multiplier),
                dto.balance);
        }

        /// <summary>
        /// Unlike the lobby user, which is always flagged current, a duel user is flagged by
        /// comparing its id with the session user id.
        /// </summary>
        public PvpUserModel ConvertToUserModel(PvpDuelUserDto dto)
        {
            return new PvpUserModel(
                IsCurrentUser(dto),
                dto.userId,
                ConvertToUserProfileModel(dto.profile),
                ConvertToUserStatisticsModel(dto.stats));
        }

        /// <summary>
        /// The active branch builds the local user with the current flag set and the session id
        /// rather than an id from the response. It maps refunds through ConvertToDuelResultsModel,
        /// which can call back here for recompletion data. tutorialMultiplier is null-checked
        /// because ConvertToMultiplierModel dereferences its argument.
        /// </summary>
        public PvpEventModel ConvertToEventInfoModel(PvpGetLobbyResponse dto)
        {
            // Any status other than Available gives an inactive model, and arenas, progress and
            // profile are not read.
            return dto.status != PvpEventStatus.Available
                ? PvpEventModel.CreateInactive(dto.status, _featureFactory.CreateManySafe(dto.expirationFeatures))
                : PvpEventModel.CreateActive(
                    balance: dto.balance,
                    endDate: dto.endDate.ToDateTime(),
                    themeName: dto.themeName,
                    user: new PvpUserModel(true, _userId, ConvertToUserProfileModel(dto.profile), ConvertToUserStatisticsModel(dto.stats)),
                    arenas: dto.arenas.SelectArraySafe(ConvertToArenaModel),
                    progress: ConvertToProgressModel(dto.progressive),
                    refunds: dto.refunds.SelectArraySafe(ConvertToDuelResultsModel),
                    showTutorial: dto.showTutorial,
                    tutorialMultiplier: dto.tutorial == null ? null : ConvertToMultiplierModel(dto.tutorial),
                    eventExpiredFeatures: _featureFactory.CreateManySafe(dto.expirationFeatures),
                    eventOpenedFeatures: _featureFactory.CreateManySafe(dto.openFeatures));
        }

        /// <summary>
        /// Only recompletionData is null-checked inline; a non-null payload is converted as a full
        /// lobby response, so it can itself come back as an inactive event model.
        /// </summary>
        public PvpDuelResultsModel ConvertToDuelResultsModel(PvpDuelResultsResponse dto)
        {
            return new PvpDuelResultsModel(
                rewardSkins: dto.rewardSkins.SelectArraySafe(_rewardConverter.Convert),
                processedRewards: dto.processedRewards.SelectArraySafe(_rewardConverter.Convert),
                feedpost: Feedpost.FromBragInfo(dto.feedpost),
                progressUpdate: ConvertToProgressUpdateModel(dto.personalProgressiveUpdate),
                users: dto.users.SelectArraySafe(userDto => new PvpDuelResultsUserModel(userDto.userId, ConvertToUserStatisticsModel(userDto.stats))),
                refundGameIds: dto.refundGameIds,
                recompletionData: dto.recompletionData != null ? ConvertToEventInfoModel(dto.recompletionData) : null);
        }

        /// <summary>
        /// Returns null when the response has no progress update.
        /// </summary>
        private PvpProgressUpdateModel ConvertToProgressUpdateModel(PvpProgressUpdateDto dto)
        {
            // OrderBy sorts completed milestones by ascending id whatever order the server sent,
            // and being stable it keeps equal ids in received order; for example, ids 3, 1, 2
            // become 1, 2, 3.
            return dto != null
                ? new PvpProgressUpdateModel(
                    dto.completedMilestones
                        .OrderBy(m => m.id)
                        .SelectArray(ConvertToCompletedMilestoneModel),
                    dto.newValue)
                : null;
        }

        private PvpCompletedMilestoneModel ConvertToCompletedMilestoneModel(PvpCompletedMilestoneDto dto)
        {
            return new PvpCompletedMilestoneModel(
                dto.id,
                dto.unlockedArenaId,
                rewardSkins: dto.rewardSkins.SelectArray(_rewardConverter.Convert),
                processedRewards: dto.processedRewards.SelectArray(_rewardConverter.Convert));
        }

        /// <summary>
        /// The winner flag is copied from the server; only the current-user flag is computed here.
        /// </summary>
        public PvpEndRoundUserModel[] ConvertToEndRoundUserModel(PvpEndRoundUserDto[] users)
        {
            // A null users array is passed to SelectArraySafe rather than dereferenced directly.
            return users.SelectArraySafe(u => new PvpEndRoundUserModel(u.isWinner, IsCurrentUser(u), u.userId));
        }

        /// <summary>
        /// Close and ticket purchase responses both reduce to feature lists built by
        /// CreateManySafe.
        /// </summary>
        public PvpCloseModel ConvertToCloseModel(PvpCloseResponse dto)
        {
            return new PvpCloseModel(_featureFactory.CreateManySafe(dto.features));
        }

        public PvpBuyTicketsModel ConvertToBuyTicketsModel(PvpBuyTicketsResponse dto)
        {
            return new PvpBuyTicketsModel(_featureFactory.CreateManySafe(dto.features));
        }

        private PvpMultiplierModel ConvertToMultiplierModel(PvpMultiplierDto multiplier)
        {
            // Both reel lists are laid out over the same sectorsCount, so start and final reels
            // line up position for position; for example, sectorsCount 3, startAmount 5 and amount
            // 50 give start [0,0,5] and final [0,5,0].
            return new PvpMultiplierModel(
                startReels: ToReels(multiplier.sectorsCount, multiplier.startAmount),
                finalReels: ToReels(multiplier.sectorsCount, multiplier.amount),
                reelsCount: multiplier.sectorsCount,
                isJackpot: multiplier.isJackpot,
                multiplier.winnerRewards.SelectArraySafe(_rewardConverter.Convert));
        }

        /// <summary>
        /// Spreads the decimal digits of amount right-aligned over reelsCount reels, with leading
        /// reels left at 0. Example: reelsCount 4, amount 123 gives [0,1,2,3]. Zero or a negative
        /// amount gives all zeros. If amount has more digits than reelsCount, the index goes below
        /// 0 and an IndexOutOfRangeException is thrown.
        /// </summary>
        private static IReadOnlyList<int> ToReels(int reelsCount, int amount)
        {
            // A negative reelsCount makes this allocation throw OverflowException.
            var reels = new int[reelsCount];
            // The loop stops when the digits run out, not when the reels do.
            for (var i = reelsCount - 1; amount > 0; i--)
            {
                // amount % 10 takes the lowest remaining digit for the rightmost unfilled reel,
                // and the division drops it; for 123 this writes 3, then 2, then 1, moving left.
                reels[i] = amount % 10;
                amount /= 10;
            }

            return reels;
        }

        private bool IsCurrentUser(PvpUserDto u)
        {
            // Plain string equality, so the match is ordinal and case-sensitive; duel and
            // end-round user DTOs both reach this as PvpUserDto.
            return u.userId == _userId;
        }

        private PvpProgressModel ConvertToProgressModel(PvpProgressDto dto)
        {
            // The same maxProgress is passed to every milestone, so each milestone model gets that
            // maximum alongside its own value.
            return new PvpProgressModel(
                dto.currentProgress,
                dto.maxProgress,
                dto.milestones.SelectArray(milestone => ConvertToMilestoneModel(milestone, dto.maxProgress)),
                dto.levelNumber);
        }

        private PvpProgressMilestoneModel ConvertToMilestoneModel(PvpProgressMilestoneDto dto, int maxProgress)
        {
            return new PvpProgressMilestoneModel(dto.id, dto.value, maxProgress, dto.isCompleted, dto.rewards.SelectArraySafe(_rewardConverter.Convert));
        }

        /// <summary>
        /// The index is unused; the signature fits the indexed selector overload.
        /// </summary>
        private PvpArenaModel ConvertToArenaModel(PvpArenaDto dto, int index)
        {
            return new PvpArenaModel(
                id: dto.id,
                isOpened: dto.isOpened,
                price: dto.price,
                progressToUnlock: dto.progressToUnlock,
                paytable: ConvertToPaytableModel(dto.paytable));
        }

        private PvpArenaPaytableModel ConvertToPaytableModel(PvpPaytableDto dto)
        {
            // Winner and loser rewards both go through the reward converter, and
            // maximumCreditsReward is copied as is.
            return new PvpArenaPaytableModel(
                maximumCreditsReward: dto.maximumCreditsReward,
                winnerRewards: dto.winnerRewards.SelectArraySafe(_rewardConverter.Convert),
                looserRewards: dto.looserRewards.SelectArraySafe(_rewardConverter.Convert));
        }

        /// <summary>
        /// Static and reads only the DTO; it is called for the lobby user, duel users and
        /// duel-result users.
        /// </summary>
        private static PvpUserStatisticModel ConvertToUserStatisticsModel(PvpUserStatisticDto dto)
        {
            return new PvpUserStatisticModel(
                duelsPlayed: dto.duelsPlayed,
                duelsWon: dto.duelsWon,
                bestStreak: dto.bestStreak);
        }

        private static PvpUserProfileModel ConvertToUserProfileModel(PvpUserProfileDto dto)
        {
            // A null, empty or whitespace flag becomes "default"; for example, " " gives
            // "default", while "fr" passes through unchanged.
            return new PvpUserProfileModel(
                name: dto.name,
                avatar: UserAvatarConverter.ToModel(dto.avatar),
                flag: string.IsNullOrWhiteSpace(dto.flag) ? "default" : dto.flag,
                frameId: dto.frameId);
        }

        /// <summary>
        /// Reached only from the full purchase branch, copying the game id, access token and server
        /// URL straight from the response.
        /// </summary>
        private static PvpMatchingModel ConvertToMatchingModel(PvpArenaPurchaseResponse dto)
        {
            return new PvpMatchingModel(
                gameId: dto.gameId,
                accessToken: dto.accessToken,
                gameServerUrl: dto.gameServerUrl);
        }

        private readonly IRewardConverter _rewardConverter;
        private readonly IFeatureFactory _featureFactory;
        /// <summary>
        /// Holds the session user id read in the constructor; it is the reference for every
        /// IsCurrentUser check and the id given to the lobby user.
        /// </summary>
        private readonly string _userId;
    }
}
