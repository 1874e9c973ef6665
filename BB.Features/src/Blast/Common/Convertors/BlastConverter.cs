/*
 * Turns the blast mini-game's server response DTOs into domain models. Each public Convert method
 * passes its DTO and a mapping function to the save-up data converter, which wraps the mapped
 * result in a SaveUpDataModel. The private helpers for game info, boards and cells are shared: the
 * full-data, tutorial and pick-cell paths all rebuild the same info model from game_data. Feature
 * lists go through the feature factory, and rewards go through the ToModel extension. The only
 * state is the three injected collaborators, so calls can come in any order.
 */
using System;
using BB.Features.Blast.Common.Communication.Dto;
using BB.Features.Blast.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Rewards.Converters;
using BB.Features.SaveUpGame.Common;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Factory;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;
using BB.MonosyneExt;
using BB.Utils;
using System.Linq;
using BB.Features.Common.Extension;
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;


namespace BB.Features.Blast.Common.Convertors
{
    internal class BlastConverter : IBlastConverter
    {
        /// <summary>
        /// Turns arrays of feature DTOs into FeatureModel arrays for the open, buy-extra-pick,
        /// rules and close feature lists.
        /// </summary>
        private readonly IFeatureFactory _featureFactory;
        /// <summary>
        /// Every public conversion goes through this converter, which receives the response DTO
        /// together with a function that builds the inner model.
        /// </summary>
        private readonly ISaveUpDataModelConverter _saveUpDataModelConverter;
        /// <summary>
        /// Used only by ConvertToBlastModel to build the progress pass milestones and its progress
        /// entry.
        /// </summary>
        private readonly IProgressPassFactory _progressPassFactory;

        public BlastConverter(IFeatureFactory featureFactory,
                              ISaveUpDataModelConverter saveUpDataModelConverter,
                              IProgressPassFactory progressPassFactory)
        {
            _featureFactory = featureFactory;
            _saveUpDataModelConverter = saveUpDataModelConverter;
            _progressPassFactory = progressPassFactory;
        }

        /// <summary>
        /// Maps the full game data response; nested conversions use d, while the progress pass
        /// reads the same values from dto.
        /// </summary>
        public SaveUpDataModel<BlastDataModel> ConvertToBlastModel(BlastGetDataResponseDto dto)
        {
            return _saveUpDataModelConverter.Convert(dto, d =>
            {
                // The info model is built from game_data, while the progress pass reads the same
                // game_data counters directly from dto.
                var game = ConvertToBlastInfoModel(d.game_data);
                var boards = ConvertToBoardModel(d.boards);
                // Event-level board rewards are converted separately from the per-board rewards
                // that ConvertToBoardModel maps for each board.
                var boardRewards = d.board_rewards.SelectArray(r => r.ToModel());
                var eventRewards = d.event_rewards.SelectArray(r => r.ToModel());
                // Cells are mapped in server order, and each keeps its own index and opened flag.
                var cellDataModels = d.cells.SelectArray(ConvertToCellDataModel);
                var featuredOpen = _featureFactory.CreateMany(d.featuresOpen);
                var featuredBuyExtraPick = _featureFactory.CreateMany(d.featuresBuyExtraPick);
                var featuredRule = _featureFactory.CreateMany(d.featuresRulesInfo);
                // One milestone is made per board, and its level is the 1-based board position, so
                // three boards give levels 1, 2 and 3. Each milestone gets the current and total
                // board counts.
                var progressPass = _progressPassFactory.CreateProgressPass(milestones: dto.boards.Select((r, i) => _progressPassFactory.CreateProgressPassMilestone(
                                                                                                              dto.game_data.board_current,
                                                                                                              dto.game_data.board_total_amount,
                                                                                                              levelCurrent: i + 1,
                                                                                                              r.rewards)).ToArray(),
                                                                           progress: _progressPassFactory.CreateProgressPassProgress(dto.game_data.level_current,
                                                                                                                                     dto.game_data.board_current,
                                                                                                                                     0,
                                                                                                                                     1,
                                                                                                                                     null),
                                                                           isEventMilestoneRewardOffline: true);
                // The raw expiration time is converted together with the response Timestamp, so it
                // is adjusted against the server time that came with this response.
                var dataModel = new BlastDataModel(d.blast_id,
                                                   game,
                                                   boards,
                                                   boardRewards,
                                                   eventRewards,
                                                   cellDataModels,
                                                   featuredOpen,
                                                   featuredBuyExtraPick,
                                                   featuredRule,
                                                   progressPass,
                                                   d.game_data.expiration_time.ToServerAdjustedDateTime(dto.Timestamp));
                return dataModel;
            });
        }

        /// <summary>
        /// A tutorial impression response carries only game info, so the result has no boards,
        /// cells or features.
        /// </summary>
        public SaveUpDataModel<BlastInfoModel> ConvertToTutorialModel(BlastTutorialImpressionResponseDto dto)
        {
            return _saveUpDataModelConverter.Convert(dto, d =>
            {
                return ConvertToBlastInfoModel(d.game_data);
            });
        }

        public SaveUpDataModel<BlastPickCellModel> ConvertToPickCellModel(BlastPickCellResponseDto dto)
        {
            // The private mapper is passed as a method group, so the pick-cell mapping logic lives
            // in ConvertToPickCellModelInternal.
            return _saveUpDataModelConverter.Convert(dto, ConvertToPickCellModelInternal);
        }

        public SaveUpDataModel<FeatureModel[]> ConvertToCloseModel(BlastCloseResponseDto dto)
        {
            // A close response carries only the features to show after closing.
            return _saveUpDataModelConverter.Convert(dto, d => _featureFactory .CreateMany(d.featuresClose));
        }

        /// <summary>
        /// Public and static, so the game data can be mapped without a converter instance, and
        /// ConvertToBlastInfoModel uses it to fill its info field.
        /// </summary>
        public static BlastGameDataModel ConvertToBlastGameDataModel(BlastGameDataDto dto)
        {
            return new BlastGameDataModel(
                gameId: dto.game_id,
                themeId: dto.theme_id,
                extraPickBalance: dto.extra_pick_balance,
                isPickAvailable: dto.is_pick_available);
        }

        /// <summary>
        /// Splits the converted rewards three ways. For example, rewards of coins 100, blast -1,
        /// blast 0 and blast 2 give rewards = [coins 100], rewardsToClaim = [blast -1] and
        /// summaryRewards = [blast 0, blast 2]. Non-blast rewards go only to rewards, whatever
        /// their sign.
        /// </summary>
        private BlastPickCellModel ConvertToPickCellModelInternal(BlastPickCellResponseDto dto)
        {
            var convertedRewards = dto.rewards.SelectArray(r => r.ToModel());
            // Rewards are split twice: first by whether they are blast rewards, then the blast
            // rewards by the sign of their amount.
            var blastRewards = convertedRewards.Where(r => r.IsBlastRewards()).ToArray();
            // The updated game info after the pick is rebuilt with the same helper as the full
            // data load.
            var blastInfoModel = ConvertToBlastInfoModel(dto.game_data);
            var outcomeType = dto.outcome_type;
            // The cell reward view is optional, so a missing value gives a null animation model.
            var cellRewardView = dto.cell_reward_view?.ToModel();
            // The popup rewards view list is passed on as the buyRewardsView argument.
            var restRewardsView = dto.popup_rewards_view.SelectArray(r => r.ToModel());
            var restRewards = convertedRewards.Where(r => !r.IsBlastRewards()).ToArray();
            // Blast rewards with a negative amount still need claiming; those with zero or
            // positive amounts go to the summary. Zero counts as summary.
            var restRewardsToClaim = blastRewards.Where(r => r.Amount < 0).ToArray();
            var restSummaryRewards = blastRewards.Where(r => r.Amount >= 0).ToArray();
            var isLevelCompleted = dto.is_level_completed;
            var tutorialFinishPopup = dto.tutorial_finish_popup;
            // The brag feed post is built from the brag info through Feedpost.FromBragInfo.
            var brag = Feedpost.FromBragInfo(dto.brag_info);
            return new BlastPickCellModel(gameInfo: blastInfoModel,
                                          outcomeType: outcomeType,
                                          animationRewards: cellRewardView,
                                          buyRewardsView: restRewardsView,
                                          rewards: restRewards,
                                          rewardsToClaim: restRewardsToClaim,
                                          summaryRewards: restSummaryRewards,
                                          isLevelCompleted: isLevelCompleted,
                                          tutorialFinishPopup: tutorialFinishPopup,
                                          brag: brag);
        }

        /// <summary>
        /// Combines the game data fields with the tutorial flag and the current and total level and
        /// board counters that the progress pass also reads.
        /// </summary>
        private BlastInfoModel ConvertToBlastInfoModel(BlastInfoDto dto)
        {
            return new BlastInfoModel(info: ConvertToBlastGameDataModel(dto),
                                      isTutorialAvailable: dto.show_tutorial,
                                      currentLevel: dto.level_current,
                                      totalLevelAmount: dto.level_total_amount,
                                      currentBoardId: dto.board_current,
                                      totalBoardAmount: dto.board_total_amount);
        }

        /// <summary>
        /// Static because it uses no injected collaborators, and each board's rewards are converted
        /// separately with ToModel.
        /// </summary>
        private static BlastBoardModel[] ConvertToBoardModel(BlastBoardDto[] boardDtos)
        {
            // Board order and indexes are kept exactly as the server sends them.
            return boardDtos.SelectArray(b => new BlastBoardModel(index: b.index,
                                                                  status: b.status,
                                                                  rewards: b.rewards.SelectArray(r => r.ToModel()),
                                                                  themeName: b.theme_name,
                                                                  gridType: b.grid_type));
        }

        private static BlastCellDataModel ConvertToCellDataModel(BlastCellDataDto dto)
        {
            // IsOpened is set after construction because the constructor takes only the index and
            // the view id.
            return new BlastCellDataModel(index: dto.index,
                                          randomViewId: dto.view_type)
            {
                IsOpened = dto.is_opened
            };
        }
    }
}
