/*
 * Turns the dice minigame's server replies (data, roll, close and booster replies) into client
 * model objects. ConvertToMinigameModel and ConvertToRollModel first check the reply status. When
 * it is not Success they return an inactive model that holds only the converted features.
 * Otherwise a completion type picks one of three parallel paths (Multiboard, Adventure,
 * SnakesAndLadders), and each path builds its own progress, configuration and step-action models.
 * Every reward passes through the injected IRewardConverter and every feature list through
 * IFeatureFactory; the class keeps no other state, so its public methods can be called in any
 * order.
 */
using System;
using System.Linq;
using BB.Features.Common.Extension;
using BB.Features.Communication;
using BB.Features.Dice.Communication.Dtos;
using BB.Features.Dice.Communication.Dtos.GetData;
using BB.Features.Dice.Communication.Dtos.GetData.Actions;
using BB.Features.Dice.Communication.Dtos.Roll;
using BB.Features.Dice.Communication.Dtos.Roll.Actions;
using BB.Features.Dice.Communication.Models.Common;
using BB.Features.Dice.Communication.Models.GetData;
using BB.Features.Dice.Communication.Models.GetData.Actions;
using BB.Features.Dice.Communication.Models.GetData.Adventure;
using BB.Features.Dice.Communication.Models.GetData.Multiboard;
using BB.Features.Dice.Communication.Models.GetData.SnakesAndLadders;
using BB.Features.Dice.Communication.Models.Roll;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Feed.Model;
using BB.Features.FeaturedSystem.Features;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Features.SaveUpGame;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Features.Dice.Communication.Converters
{
    /// <summary>
    /// Holds only its two injected collaborators. Every public method builds a new model tree from
    /// one reply and caches nothing, so converting the same reply twice constructs separate model
    /// objects each time.
    /// </summary>
    internal class DiceConverter : IDiceConverter
    {
        /// <summary>
        /// Builds feature objects from a reply's features array. It is used for both inactive
        /// models, for the roll, close and booster models, and for the snakes-and-ladders data
        /// model, but not for the Adventure or Multiboard data models.
        /// </summary>
        private readonly IFeatureFactory _featureFactory;
        /// <summary>
        /// The single route from reward DTOs to reward models. The reward arrays of missions, tile
        /// actions, promos, side missions, dice events, step actions and the roll widget all go
        /// through its Convert method.
        /// </summary>
        private readonly IRewardConverter _rewardConverter;

        /// <summary>
        /// Both dependencies are stored as given. Nothing here checks them for null, so a null one
        /// only surfaces when a conversion first calls it.
        /// </summary>
        public DiceConverter(IFeatureFactory featureFactory, IRewardConverter rewardConverter)
        {
            _featureFactory = featureFactory;
            _rewardConverter = rewardConverter;
        }

        #region IDiceConverter

        /// <summary>
        /// Entry point for the get-data reply. A non-success status returns before completionType
        /// is read, so an inactive reply may carry any completion type. For Success, completionType
        /// chooses the variant builder, and a value outside the three handled ones raises
        /// NotSupportedException.
        /// </summary>
        public DiceMinigameBaseModel ConvertToMinigameModel(GetDataResponse response)
        {
            if (response.status != SaveUpGameStatus.Success)
            {
                // On this path only the features are read; the id, inventory, progress and
                // configuration of the reply are ignored.
                return new InactiveDiceMinigameModel(_featureFactory.CreateManySafe(response.features));
            }

            switch (response.completionType)
            {
                case MinigameCompletionType.Multiboard:
                {
                    return ConvertToMultiboardMinigameModel(response);
                }
                case MinigameCompletionType.Adventure:
                {
                    return ConvertToAdventureMinigameModel(response);
                }
                case MinigameCompletionType.SnakesAndLadders:
                {
                    return ConvertToSnakesAndLaddersMinigameModel(response);
                }
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Converts a roll reply. completionType comes from the caller, not from the reply, and it
        /// should match the active minigame variant. It is passed down to every step action, so
        /// progress and configuration actions get the matching generic model type. A value outside
        /// the three variants makes those actions throw ArgumentOutOfRangeException.
        /// </summary>
        public RollDiceModel ConvertToRollModel(RollDiceResponse response, MinigameCompletionType completionType)
        {
            if (response.status != SaveUpGameStatus.Success)
            {
                return new InactiveRollDiceModel(_featureFactory.CreateManySafe(response.features));
            }

            var rollResult = response.rollResult;
            var isOutOfRolls = response.isOutOfRolls;
            var rolls = response.rolls;
            // The null-conditional means a reply with no steps array gives a null step array, not
            // an empty one. Each step is converted with the caller's completionType.
            var steps = response.steps?.SelectArray(s => ConvertToStepModel(s, completionType));
            // Unlike steps, widgetProgress has no null guard here, so a successful roll reply is
            // expected to carry it.
            var widgetData = ConvertToWidgetDataModel(response.widgetProgress);

            // Features are converted on the success path as well, so a successful roll can deliver
            // feature objects together with its steps and widget data.
            return new RollDiceModel(rollResult, isOutOfRolls, rolls, steps, widgetData, true,
                _featureFactory.CreateManySafe(response.features));
        }

        /// <summary>
        /// Close replies get no status check. Whatever status they carry, only their features reach
        /// the model.
        /// </summary>
        public DiceCloseModel ConvertToCloseModel(DiceCloseResponse response)
        {
            return new DiceCloseModel(_featureFactory.CreateManySafe(response.features));
        }

        /// <summary>
        /// Same shape as the close conversion: a booster reply contributes nothing but its
        /// features.
        /// </summary>
        public DiceBoostersModel ConvertToBoosterModel(DiceBoosterResponse response)
        {
            return new DiceBoostersModel(_featureFactory.CreateManySafe(response.features));
        }

        #endregion

        #region Private

        /// <summary>
        /// Adventure variant of the data model. The three variant builders read the same reply
        /// fields in the same order. They differ only in the progress and configuration converters
        /// they call and the model type they construct. Only the snakes-and-ladders builder also
        /// passes the reply's features.
        /// </summary>
        private DiceMinigameBaseModel ConvertToAdventureMinigameModel(GetDataResponse dataResponse)
        {
            var id = dataResponse.id;
            var themeName = dataResponse.themeName;
            var endDate = dataResponse.endDate.ToDateTime();
            var inventory = ConvertToInventoryModel(dataResponse.inventory);
            var progress = ConvertToAdventureMinigameProgressModel(dataResponse.progress);
            var configuration = ConvertToAdventureConfigurationModel(dataResponse.configuration);
            var tutorial = ConvertToMinigameTutorialModel(dataResponse.tutorial);
            // sideMissionsProgress may be absent. The null-conditional then leaves
            // sideMissionProgressModels null, and each entry that is present becomes an id/current
            // pair.
            var sideMissionProgressModels = dataResponse.sideMissionsProgress?.SelectArraySafe(ConvertToSideMissionProgressModel);
            var isFirstOpening = dataResponse.isFirstOpening;
            return new AdventureMinigameModel(id, themeName, endDate, inventory, progress, configuration, tutorial, sideMissionProgressModels, isFirstOpening, true);
        }

        /// <summary>
        /// Multiboard differs from Adventure in its progress model, which also carries lap
        /// progress, and in its configuration model type.
        /// </summary>
        private DiceMinigameBaseModel ConvertToMultiboardMinigameModel(GetDataResponse dataResponse)
        {
            var id = dataResponse.id;
            var themeName = dataResponse.themeName;
            var endDate = dataResponse.endDate.ToDateTime();
            var inventory = ConvertToInventoryModel(dataResponse.inventory);
            var progress = ConvertToMultiboardMinigameProgressModel(dataResponse.progress);
            var configuration = ConvertToMultiboardConfigurationModel(dataResponse.configuration);
            var tutorial = ConvertToMinigameTutorialModel(dataResponse.tutorial);
            var sideMissionProgressModels = dataResponse.sideMissionsProgress?.SelectArraySafe(ConvertToSideMissionProgressModel);
            var isFirstOpening = dataResponse.isFirstOpening;
            return new MultiboardMinigameModel(id, themeName, endDate, inventory, progress, configuration, tutorial, sideMissionProgressModels, isFirstOpening, true);
        }

        private DiceMinigameBaseModel ConvertToSnakesAndLaddersMinigameModel(GetDataResponse dataResponse)
        {
            var id = dataResponse.id;
            var themeName = dataResponse.themeName;
            var endDate = dataResponse.endDate.ToDateTime();
            var inventory = ConvertToInventoryModel(dataResponse.inventory);
            var progress = ConvertToSnakesAndLaddersMinigameProgressModel(dataResponse.progress);
            var configuration = ConvertToSnakesAndLaddersConfigurationModel(dataResponse.configuration);
            var tutorial = ConvertToMinigameTutorialModel(dataResponse.tutorial);
            var sideMissionProgressModels = dataResponse.sideMissionsProgress?.SelectArraySafe(ConvertToSideMissionProgressModel);
            var isFirstOpening = dataResponse.isFirstOpening;
            // This is the only variant whose data model receives the reply's features; the
            // Adventure and Multiboard builders leave them out.
            return new SnakesAndLaddersMinigameModel(id, themeName, endDate, inventory, progress, configuration, tutorial, sideMissionProgressModels, isFirstOpening, true, _featureFactory.CreateManySafe(dataResponse.features));
        }

        /// <summary>
        /// Puts currentMissionIndex in the first constructor slot and currentTileIndex in the
        /// second, then converts the bar, the mission progress and each missionsStates entry. The
        /// DTO's lap field is not read for Adventure, and missionsStates is used without a
        /// null-conditional.
        /// </summary>
        private static AdventureProgressModel ConvertToAdventureMinigameProgressModel(MinigameProgressDto progressDto)
        {
            var sideMissionIndex = progressDto.currentMissionIndex;
            var tileIndex = progressDto.currentTileIndex;
            var bar = ConvertToProgressBarModel(progressDto.bar);
            var mission = ConvertToProgressModel(progressDto.mission);
            var missionsStates = progressDto.missionsStates.SelectArray(ConvertToMissionModel);
            return new AdventureProgressModel(sideMissionIndex, tileIndex, bar, mission, missionsStates);
        }

        /// <summary>
        /// The only progress converter that reads lap, turning it into a current/goal pair like
        /// mission. All three progress converters share one DTO type, so the other variants simply
        /// ignore lap.
        /// </summary>
        private static MultiboardProgressModel ConvertToMultiboardMinigameProgressModel(MinigameProgressDto progressDto)
        {
            var sideMissionIndex = progressDto.currentMissionIndex;
            var tileIndex = progressDto.currentTileIndex;
            var bar = ConvertToProgressBarModel(progressDto.bar);
            var lap = ConvertToProgressModel(progressDto.lap);
            var mission = ConvertToProgressModel(progressDto.mission);
            var missionsStates = progressDto.missionsStates.SelectArray(ConvertToMissionModel);
            return new MultiboardProgressModel(sideMissionIndex, tileIndex, bar, lap, mission, missionsStates);
        }

        /// <summary>
        /// Reads the same fields as the Adventure converter; only the model type differs. That
        /// distinct type is what lets the step-action factories below wrap it in a variant-specific
        /// generic.
        /// </summary>
        private static SnakesAndLaddersProgressModel ConvertToSnakesAndLaddersMinigameProgressModel(MinigameProgressDto progressDto)
        {
            var sideMissionIndex = progressDto.currentMissionIndex;
            var tileIndex = progressDto.currentTileIndex;
            var bar = ConvertToProgressBarModel(progressDto.bar);
            var mission = ConvertToProgressModel(progressDto.mission);
            var missionsStates = progressDto.missionsStates.SelectArray(ConvertToMissionModel);
            return new SnakesAndLaddersProgressModel(sideMissionIndex, tileIndex, bar, mission, missionsStates);
        }

        /// <summary>
        /// Used both for the initial side-mission progress list and for the next side mission's
        /// progress inside a complete-side-mission step action.
        /// </summary>
        private static SideMissionProgressModel ConvertToSideMissionProgressModel(SideMissionProgressDto sideMissionDto)
        {
            return new SideMissionProgressModel(sideMissionDto.id, sideMissionDto.current);
        }

        /// <summary>
        /// Copies index and state as they arrive, with no validation of either.
        /// </summary>
        private static MissionProgressModel ConvertToMissionModel(MissionDto missionDto)
        {
            var index = missionDto.index;
            var state = missionDto.state;
            return new MissionProgressModel(index, state);
        }

        /// <summary>
        /// Shared current/goal shape for mission progress and, on Multiboard, lap progress. Values
        /// are copied without checks, so a current above goal passes straight through.
        /// </summary>
        private static ProgressModel ConvertToProgressModel(ProgressDto progressDto)
        {
            return new ProgressModel(progressDto.current, progressDto.goal);
        }

        /// <summary>
        /// Copies current, min and max without clamping or ordering checks, together with
        /// updateProgressType.
        /// </summary>
        private static ProgressBarModel ConvertToProgressBarModel(ProgressBarDto progressBarDto)
        {
            return new ProgressBarModel(progressBarDto.current, progressBarDto.min, progressBarDto.max, progressBarDto.updateProgressType);
        }

        /// <summary>
        /// Returns null for a missing configuration, so a data reply or step action without one
        /// carries a null configuration instead of throwing. When a configuration is present, board
        /// and diceEventData are dereferenced by their converters without a null check.
        /// sideMissions goes through SelectArraySafe, while missions goes through SelectArray.
        /// </summary>
        private AdventureConfigurationModel ConvertToAdventureConfigurationModel(ConfigurationDto configurationDto)
        {
            if (configurationDto == null)
            {
                return null;
            }
            
            var showBoosterPromoIndicator = configurationDto.showBoosterPromoIndicator;
            var configurationHash = configurationDto.configurationHash;
            var missionsConfiguration = configurationDto.missions.SelectArray(ConvertToMissionRewardsModel);
            var boardModel = ConvertToBoardModel(configurationDto.board);
            var diceEventModel = ConvertToDiceEventDataModel(configurationDto.diceEventData);
            var sideMissionModels = configurationDto.sideMissions.SelectArraySafe(ConvertToSideMissionConfigurationModels);
            return new AdventureConfigurationModel(showBoosterPromoIndicator, configurationHash,
                missionsConfiguration, boardModel, diceEventModel, sideMissionModels);
        }

        /// <summary>
        /// Same steps and null handling as the Adventure configuration converter; only the model
        /// type built differs.
        /// </summary>
        private MultiboardConfigurationModel ConvertToMultiboardConfigurationModel(ConfigurationDto configurationDto)
        {
            if (configurationDto == null)
            {
                return null;
            }
            
            var showBoosterPromoIndicator = configurationDto.showBoosterPromoIndicator;
            var configurationHash = configurationDto.configurationHash;
            var missionsConfiguration = configurationDto.missions.SelectArray(ConvertToMissionRewardsModel);
            var boardModel = ConvertToBoardModel(configurationDto.board);
            var diceEventModel = ConvertToDiceEventDataModel(configurationDto.diceEventData);
            var sideMissionModels = configurationDto.sideMissions.SelectArraySafe(ConvertToSideMissionConfigurationModels);
            return new MultiboardConfigurationModel(showBoosterPromoIndicator, configurationHash,
                missionsConfiguration, boardModel, diceEventModel, sideMissionModels);
        }

        /// <summary>
        /// Same steps and null handling as the other two configuration converters, producing the
        /// snakes-and-ladders configuration type.
        /// </summary>
        private SnakesAndLaddersConfigurationModel ConvertToSnakesAndLaddersConfigurationModel(ConfigurationDto configurationDto)
        {
            if (configurationDto == null)
            {
                return null;
            }
            
            var showBoosterPromoIndicator = configurationDto.showBoosterPromoIndicator;
            var configurationHash = configurationDto.configurationHash;
            var missionsConfiguration = configurationDto.missions.SelectArray(ConvertToMissionRewardsModel);
            var boardModel = ConvertToBoardModel(configurationDto.board);
            var diceEventModel = ConvertToDiceEventDataModel(configurationDto.diceEventData);
            var sideMissionModels = configurationDto.sideMissions.SelectArraySafe(ConvertToSideMissionConfigurationModels);
            return new SnakesAndLaddersConfigurationModel(showBoosterPromoIndicator, configurationHash,
                missionsConfiguration, boardModel, diceEventModel, sideMissionModels);
        }

        /// <summary>
        /// Maps one side-mission configuration entry: id, goal and targetHeader are copied and each
        /// reward goes through the reward converter.
        /// </summary>
        private SideMissionConfigurationModel ConvertToSideMissionConfigurationModels(SideMissionsConfigurationDto sideMissionDto)
        {
            return new SideMissionConfigurationModel(
                sideMissionDto.id,
                sideMissionDto.goal,
                sideMissionDto.rewards.SelectArray(_rewardConverter.Convert),
                sideMissionDto.targetHeader);
        }

        /// <summary>
        /// Dice-event data contributes only its rewards to the model.
        /// </summary>
        private DiceEventDataModel ConvertToDiceEventDataModel(DiceEventDataDto diceEventDataDto)
        {
            var rewards = diceEventDataDto.rewards.SelectArray(_rewardConverter.Convert);
            return new DiceEventDataModel(rewards);
        }

        /// <summary>
        /// Copies themeName and backgroundPath and converts every tile in turn. Each tile ends up
        /// with at most one action.
        /// </summary>
        private BoardModel ConvertToBoardModel(BoardDto board)
        {
            var themeName = board.themeName;
            var backgroundPath = board.backgroundPath;
            var tiles = board.tiles.SelectArray(ConvertToTileModel);
            return new BoardModel(themeName, backgroundPath, tiles);
        }

        private TileModel ConvertToTileModel(TileDto tileDto)
        {
            var index = tileDto.index;
            var tileType = tileDto.type;
            // Only the first action of a tile is kept. A null or empty actions list gives a null
            // action DTO, which ConvertToTileAction turns into a null action model. For example, a
            // tile listing [MoveForward with steps 3, CollectRewards] ends up with a
            // MoveForwardTileActionModel of 3 steps, and the reward action is dropped.
            var tileActionDto = tileDto.actions?.FirstOrDefault();
            return new TileModel(index, tileType, ConvertToTileAction(tileActionDto));
        }

        /// <summary>
        /// Picks the action model class from the action type and reads only the data fields that
        /// class needs. Teleports read destinationTileIndex, moves read steps, reward collection
        /// reads rewards, viewType and promo, and the adventure progress actions read skinType.
        /// Types without a dedicated case fall back to a plain TileActionModel holding just the
        /// type.
        /// </summary>
        private TileActionModel ConvertToTileAction(TileActionDto tileActionDto)
        {
            if (tileActionDto == null)
            {
                return null;
            }
            
            // data is only dereferenced inside the cases that use it, so a fallback action whose
            // data is null still converts.
            var actionDataDto = tileActionDto.data;
            switch (tileActionDto.type)
            {
                case TileActionType.TeleportForward:
                    return new TeleportForwardTileActionModel(actionDataDto.destinationTileIndex);
                case TileActionType.TeleportBackwards:
                    return new TeleportBackwardsTileActionModel(actionDataDto.destinationTileIndex);
                case TileActionType.MoveForward:
                    return new MoveForwardTileActionModel(actionDataDto.steps);
                case TileActionType.MoveBackwards:
                    return new MoveBackwardsTileActionModel(actionDataDto.steps);
                case TileActionType.CollectRewards:
                    return new CollectRewardsTileActionModel(
                        actionDataDto.rewards.SelectArray(_rewardConverter.Convert),
                        actionDataDto.viewType,
                        ConvertToCollectRewardsActionPromoModel(actionDataDto.promo));
                case TileActionType.IncreaseAdventureProgress:
                    return new IncreaseAdventureProgressTileActionModel(actionDataDto.skinType);
                case TileActionType.DecreaseAdventureProgress:
                    return new DecreaseAdventureProgressTileActionModel(actionDataDto.skinType);
                default:
                    return new TileActionModel(tileActionDto.type);
            }
        }

        /// <summary>
        /// A missing promo yields null. A present one keeps its end value and has its rewards
        /// converted.
        /// </summary>
        private CollectRewardsActionPromoModel ConvertToCollectRewardsActionPromoModel(RewardActionPromoDto promo)
        {
            return promo == null ? null : new CollectRewardsActionPromoModel(promo.end, promo.rewards.SelectArray(_rewardConverter.Convert));
        }

        /// <summary>
        /// Each mission keeps its index and boardTheme plus two separately converted reward lists,
        /// dashboard and minimap. The same mapper also feeds the mission list of a complete-event
        /// step action.
        /// </summary>
        private MissionConfigurationModel ConvertToMissionRewardsModel(MissionRewardsDto missionRewardsDto)
        {
            return new MissionConfigurationModel(
                missionRewardsDto.index,
                missionRewardsDto.dashboardRewards.SelectArray(_rewardConverter.Convert),
                missionRewardsDto.minimapRewards.SelectArray(_rewardConverter.Convert),
                missionRewardsDto.boardTheme);
        }

        /// <summary>
        /// Copies rolls, currentPoints and maxPoints unchanged. The inventory DTO is dereferenced
        /// without a null check, so every successful data reply must carry one.
        /// </summary>
        private static InventoryModel ConvertToInventoryModel(InventoryDto inventoryDto)
        {
            var rolls = inventoryDto.rolls;
            var currentPoints = inventoryDto.currentPoints;
            var maxPoints = inventoryDto.maxPoints;
            return new InventoryModel(rolls, currentPoints, maxPoints);
        }

        /// <summary>
        /// Converts one step of a roll. destinationTileIndex and source are copied. Pre-actions and
        /// post-actions are converted with the same completionType, so a progress or configuration
        /// action in either list gets the right variant.
        /// </summary>
        private StepModel ConvertToStepModel(StepDto stepDto, MinigameCompletionType completionType)
        {
            var preActions = stepDto.preActions.SelectArraySafe(a => ConvertToStepActionModel(a, completionType));
            var postActions = stepDto.postActions.SelectArraySafe(a => ConvertToStepActionModel(a, completionType));
            return new StepModel(stepDto.destinationTileIndex, stepDto.source, preActions, postActions);
        }

        /// <summary>
        /// Dispatches on the step action type, and each case reads from the shared data DTO only
        /// the fields its model needs. The variant-dependent cases (board, configuration and
        /// progress changes) also take completionType. A type without a case becomes a plain
        /// StepActionModel holding only the type, so it converts without touching data.
        /// </summary>
        private StepActionModel ConvertToStepActionModel(StepActionDto stepActionDto, MinigameCompletionType completionType)
        {
            switch (stepActionDto.type)
            {
                case StepActionType.CollectEventRewards:
                    return CreateCollectEventRewardsModel(stepActionDto.data);
                case StepActionType.CollectMissionRewards:
                    return CreateCollectMissionRewardsModel(stepActionDto.data);
                case StepActionType.StartExtraRoll:
                    // StartExtraRoll and UpdateRolls each read a single field straight from the
                    // data DTO, rollResult and rolls respectively.
                    return new StartExtraRollStepActionModel(stepActionDto.data.rollResult);
                case StepActionType.UpdateRolls:
                    return new UpdateRollsStepActionModel(stepActionDto.data.rolls);
                case StepActionType.CollectPoints:
                    return CreateCollectPointsModel(stepActionDto.data);
                case StepActionType.ChangeBoard:
                    return CreateBoardModel(completionType, stepActionDto.data);
                case StepActionType.ChangeConfiguration:
                    return CreateChangeConfigurationModel(completionType, stepActionDto.data);
                case StepActionType.IncreaseProgress:
                    return CreateIncreaseProgressModel(completionType, stepActionDto.data);
                case StepActionType.DecreaseProgress:
                    return CreateDecreaseProgressModel(completionType, stepActionDto.data);
                case StepActionType.CollectTileRewards:
                    return CreateCollectTileRewardsModel(stepActionDto.data);
                case StepActionType.UpdateSideMissionProgress:
                    return CreateUpdateSideMissionProgressModel(stepActionDto.data);
                case StepActionType.CompleteSideMission:
                    return CreateCompleteSideMissionModel(stepActionDto.data);
                case StepActionType.CompleteEvent:
                    return CreateCompleteEventModel(stepActionDto.data);
                case StepActionType.CompleteLap:
                    return CreateCompleteLapModel(stepActionDto.data);
                default:
                    return new StepActionModel(stepActionDto.type);
            }
        }

        /// <summary>
        /// Builds the next side mission's configuration inside a complete-side-mission action. It
        /// maps the same fields as ConvertToSideMissionConfigurationModels.
        /// </summary>
        private SideMissionConfigurationModel ConvertToAdventureSideMissionModel(SideMissionsConfigurationDto sideMissionDto)
        {
            return new SideMissionConfigurationModel(
                sideMissionDto.id,
                sideMissionDto.goal,
                sideMissionDto.rewards.SelectArray(_rewardConverter.Convert),
                sideMissionDto.targetHeader);
        }

        /// <summary>
        /// Combines the finished side mission's id, processed rewards and reward skins with the
        /// configuration and progress of the next side mission, plus the data's completionType.
        /// Neither next-mission value is null-checked before conversion, so the step data is
        /// expected to carry both.
        /// </summary>
        private StepActionModel CreateCompleteSideMissionModel(StepActionDataDto data)
        {
            return new CompleteSideMissionStepActionModel(
                data.id,
                data.processedRewards.SelectArray(_rewardConverter.Convert),
                data.rewardSkins.SelectArray(_rewardConverter.Convert),
                ConvertToAdventureSideMissionModel(data.nextSideMissionConfiguration),
                ConvertToSideMissionProgressModel(data.nextSideMissionProgress),
                data.completionType);
        }

        /// <summary>
        /// Carries the side mission id and its new value unchanged.
        /// </summary>
        private static StepActionModel CreateUpdateSideMissionProgressModel(StepActionDataDto data)
        {
            return new UpdateSideMissionProgressStepActionModel(data.id, data.value);
        }

        /// <summary>
        /// Wraps a progress snapshot in an IncreaseProgressStepActionModel whose type argument
        /// matches the variant. For example, completionType Multiboard with data.progress.lap
        /// current 2 and goal 5 gives
        /// IncreaseProgressStepActionModel&lt;MultiboardProgressModel&gt; with a lap of
        /// ProgressModel(2, 5). Any completion type outside the three variants throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static StepActionModel CreateIncreaseProgressModel(MinigameCompletionType completionType, StepActionDataDto data)
        {
            switch (completionType)
            {
                case MinigameCompletionType.Multiboard:
                    return new IncreaseProgressStepActionModel<MultiboardProgressModel>(ConvertToMultiboardMinigameProgressModel(data.progress));
                case MinigameCompletionType.Adventure:
                    return new IncreaseProgressStepActionModel<AdventureProgressModel>(ConvertToAdventureMinigameProgressModel(data.progress));
                case MinigameCompletionType.SnakesAndLadders:
                    return new IncreaseProgressStepActionModel<SnakesAndLaddersProgressModel>(ConvertToSnakesAndLaddersMinigameProgressModel(data.progress));
                default:
                    throw new ArgumentOutOfRangeException(nameof(completionType), completionType, null);
            }
        }
        
        /// <summary>
        /// Mirror of the increase case using DecreaseProgressStepActionModel. It uses the same
        /// progress converters, so the snapshot shape does not depend on the direction of the
        /// change.
        /// </summary>
        private static StepActionModel CreateDecreaseProgressModel(MinigameCompletionType completionType, StepActionDataDto data)
        {
            switch (completionType)
            {
                case MinigameCompletionType.Multiboard:
                    return new DecreaseProgressStepActionModel<MultiboardProgressModel>(ConvertToMultiboardMinigameProgressModel(data.progress));
                case MinigameCompletionType.Adventure:
                    return new DecreaseProgressStepActionModel<AdventureProgressModel>(ConvertToAdventureMinigameProgressModel(data.progress));
                case MinigameCompletionType.SnakesAndLadders:
                    return new DecreaseProgressStepActionModel<SnakesAndLaddersProgressModel>(ConvertToSnakesAndLaddersMinigameProgressModel(data.progress));
                default:
                    throw new ArgumentOutOfRangeException(nameof(completionType), completionType, null);
            }
        }

        /// <summary>
        /// Converts data.configuration with the matching variant's converter. A null configuration
        /// becomes a null payload inside the wrapper rather than an exception.
        /// </summary>
        private StepActionModel CreateChangeConfigurationModel(MinigameCompletionType completionType, StepActionDataDto data)
        {
            switch (completionType)
            {
                case MinigameCompletionType.Adventure:
                    return new ChangeConfigurationStepActionModel<AdventureConfigurationModel>(ConvertToAdventureConfigurationModel(data.configuration));
                case MinigameCompletionType.SnakesAndLadders:
                    return new ChangeConfigurationStepActionModel<SnakesAndLaddersConfigurationModel>(ConvertToSnakesAndLaddersConfigurationModel(data.configuration));
                case MinigameCompletionType.Multiboard:
                    return new ChangeConfigurationStepActionModel<MultiboardConfigurationModel>(ConvertToMultiboardConfigurationModel(data.configuration));
                default:
                    throw new ArgumentOutOfRangeException(nameof(completionType), completionType, null);
            }
        }

        /// <summary>
        /// Reads the same data.configuration field as the change-configuration case and differs
        /// only in the wrapper class, ChangeBoardStepActionModel.
        /// </summary>
        private StepActionModel CreateBoardModel(MinigameCompletionType completionType, StepActionDataDto data)
        {
            switch (completionType)
            {
                case MinigameCompletionType.Adventure:
                    return new ChangeBoardStepActionModel<AdventureConfigurationModel>(ConvertToAdventureConfigurationModel(data.configuration));
                case MinigameCompletionType.SnakesAndLadders:
                    return new ChangeBoardStepActionModel<SnakesAndLaddersConfigurationModel>(ConvertToSnakesAndLaddersConfigurationModel(data.configuration));
                case MinigameCompletionType.Multiboard:
                    return new ChangeBoardStepActionModel<MultiboardConfigurationModel>(ConvertToMultiboardConfigurationModel(data.configuration));
                default:
                    throw new ArgumentOutOfRangeException(nameof(completionType), completionType, null);
            }

        }

        /// <summary>
        /// Converts reward skins first and processed rewards second, which is the reverse of the
        /// argument order in the complete-side-mission action. Any edit must follow each
        /// constructor's own order. A feed post is built from bragInfo and goalId is copied.
        /// </summary>
        private StepActionModel CreateCollectMissionRewardsModel(StepActionDataDto data)
        {
            return new CollectMissionRewardsStepActionModel(
                data.rewardSkins.SelectArray(_rewardConverter.Convert), 
                data.processedRewards.SelectArray(_rewardConverter.Convert),
                Feedpost.FromBragInfo(data.bragInfo),
                data.goalId);
        }

        /// <summary>
        /// Converts all rewards, then splits them by type into two lists; rewards of any other type
        /// are dropped. For example, converted rewards [DicePoints 50, DiceRolls 3, DicePoints 20]
        /// give a points list of two entries (50 and 20) and a rolls list of one entry (3).
        /// </summary>
        private StepActionModel CreateCollectPointsModel(StepActionDataDto data)
        {
            var rewards = data.rewards.SelectArray(_rewardConverter.Convert);
            var pointsRewards = rewards.Where(r => r.Type == RewardType.DicePoints).ToList();
            var rollsRewards = rewards.Where(r => r.Type == RewardType.DiceRolls).ToList();
            return new CollectPointsStepActionModel(pointsRewards, rollsRewards);
        }

        /// <summary>
        /// Unlike the other reward step actions, both lists here go through SelectArraySafe, and
        /// viewType is copied as well.
        /// </summary>
        private StepActionModel CreateCollectTileRewardsModel(StepActionDataDto data)
        {
            return new CollectTileRewardsStepActionModel(
                data.rewardSkins.SelectArraySafe(_rewardConverter.Convert),
                data.processedRewards.SelectArraySafe(_rewardConverter.Convert),
                data.viewType);
        }

        /// <summary>
        /// Same lists and feed post as mission-reward collection, but without a goal id.
        /// </summary>
        private StepActionModel CreateCollectEventRewardsModel(StepActionDataDto data)
        {
            return new CollectEventRewardsStepActionModel(
                data.rewardSkins.SelectArray(_rewardConverter.Convert),
                data.processedRewards.SelectArray(_rewardConverter.Convert),
                Feedpost.FromBragInfo(data.bragInfo));
        }

        /// <summary>
        /// Carries the full mission list, converted with the same mapper as a configuration's
        /// missions.
        /// </summary>
        private StepActionModel CreateCompleteEventModel(StepActionDataDto data)
        {
            return new CompleteEventStepActionModel(data.missions.SelectArray(ConvertToMissionRewardsModel));
        }

        /// <summary>
        /// lap and totalLaps are copied unchanged; for example, lap 3 and totalLaps 5 become
        /// CompleteLapStepActionModel(3, 5).
        /// </summary>
        private static StepActionModel CreateCompleteLapModel(StepActionDataDto data)
        {
            return new CompleteLapStepActionModel(data.lap, data.totalLaps);
        }

        /// <summary>
        /// The tutorial DTO is dereferenced without a null check. Its two flags, showRuleScreen and
        /// showMapScreen, are copied as they are.
        /// </summary>
        private static MinigameTutorialModel ConvertToMinigameTutorialModel(MinigameTutorialDto tutorialDto)
        {
            return new MinigameTutorialModel(tutorialDto.showRuleScreen, tutorialDto.showMapScreen);
        }

        /// <summary>
        /// Runs on every successful roll. It copies the current mission progress and the current
        /// and last mission numbers, and converts the current and last mission rewards as two
        /// separate lists.
        /// </summary>
        private DiceWidgetDataModel ConvertToWidgetDataModel(WidgetDataDto dto)
        {
            return new DiceWidgetDataModel(
                dto.currentMissionProgress, 
                dto.currentMissionNumber, 
                dto.lastMissionNumber,
                dto.currentMissionRewards.SelectArray(_rewardConverter.Convert),
                dto.lastMissionRewards.SelectArray(_rewardConverter.Convert));
        }

        #endregion
    }
}
