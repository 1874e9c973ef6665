/*
 * Holds one dice minigame model and exposes it through read-only properties, plus UI-only state
 * such as movement, auto-roll and push-button flags that live outside the model. Mutators write
 * straight into the model's inventory, progress or configuration. Missions and side missions are
 * not read from the model directly: they are wrapper collections built by joining configuration
 * entries with progress entries, so every call that replaces configuration or progress must
 * rebuild the matching wrappers. The constructor builds both collections once, SetConfiguration
 * rebuilds both, and SetProgress and UpdateRewardsPerMission rebuild only the missions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Boosts;
using BB.Features.Dice.Common.Movement;
using BB.Features.Dice.Communication.Models.Common;
using BB.Features.Dice.Communication.Models.GetData;
using BB.Features.Dice.Communication.Models.GetData.Actions;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Models.Rewards;
using BB.Features.SaveUpGame;
using BB.Utils;

namespace BB.Features.Dice.Common.Data
{
    abstract class DiceMinigameContextBase : IDiceMinigameDataFacade, IDiceMinigameDataUpdater
    {
        private readonly IBoostsManager _boostsManager;
        protected DiceMinigameBaseModel Model { get; }
        /// <summary>
        /// Queries the boosts manager on every read rather than caching; of the active DoubleDice
        /// boosts the last one wins, and the value is null when none is active.
        /// </summary>
        public DateTime? DoubleDiceBoosterExpiration => _boostsManager.GetActiveBoosts().LastOrDefault(b => b.Type == Boosts.Models.BoostType.DoubleDice)?.Expiration;

        public int DiceId => Model.Id;
        public string ThemeName => Model.ThemeName;
        public DateTime ExpirationDate => Model.ExpirationDate;
        public MinigameCompletionType CompletionType => Model.CompletionType;

        public int RollsCount => Model.Inventory.Rolls;

        public int CurrentPoints => Model.Inventory.CurrentPoints;

        public int MaxPoints => Model.Inventory.MaxPoints;

        public int CurrentMissionIndex => Model.Progress.CurrentMissionIndex;

        public int CurrentTileIndex => Model.Progress.CurrentTileIndex;

        public ProgressBarModel ProgressBar => Model.Progress.ProgressBar;
        public bool ShowBoosterPromoIndication => Model.Configuration.ShowBoosterPromoIndication;

        public string ConfigurationHash => Model.Configuration.ConfigurationHash;

        public IReadOnlyList<RewardModel> EventRewards => Model.Configuration.DiceEventData.Rewards;

        public MovementState MovementState { get; private set; } = MovementState.Jump;

        public bool IsPushButtonEnabled { get; private set; } = true;

        /// <summary>
        /// Counts wrapped missions, not raw configuration, so with 5 wrappers only index 4 is last.
        /// </summary>
        public bool IsLastMission => CurrentMissionIndex == Missions.Count - 1;

        public bool IsAutoRoll { get; private set; }

        public bool GameSpeedIncreased { get; private set; }

        public MinigameUiConfig UiConfig { get; private set; }

        public FeatureModel[] GetDataFeatures => Model.Features;

        public bool IsFirstOpening => Model.IsFirstOpening;

        public BoardModel Board => Model.Configuration.Board;

        public MinigameTutorialModel Tutorial => Model.Tutorial;

        public bool OutOfDiceTriggered { get; private set; }

        public IReadOnlyList<MissionModelWrapper> Missions { get; private set; }

        public IDictionary<int, SideMissionModelWrapper> SideMissions { get; private set; }

        /// <summary>
        /// Created empty in the constructor and never filled or cleared here; callers mutate the
        /// set itself, since the setter is private.
        /// </summary>
        public HashSet<int> SideMissionsUpdatedDuringCurrentRoll { get; private set; }

        public SaveUpGameSource Source { get; protected set; }
        public DiceWidgetDataModel WidgetData { get; private set; }

        /// <summary>
        /// Model must be assigned before the two refresh calls because both read configuration and
        /// progress from it.
        /// </summary>
        internal DiceMinigameContextBase(DiceMinigameBaseModel model, IBoostsManager boostsManager, SaveUpGameSource source)
        {
            Model = model;
            _boostsManager = boostsManager;
            Source = source;
            RefreshMissionModels();
            RefreshSideMissionModels();
            SideMissionsUpdatedDuringCurrentRoll = new HashSet<int>();
        }

        public abstract bool IsDicePointsHighlightEnabled { get; }

        /// <summary>
        /// Casts the action of the tile at the current index to the caller's type; an index outside
        /// the tiles or an action of another type throws rather than returning a default.
        /// </summary>
        public TTileAction GetCurrentTileAction<TTileAction>() where TTileAction : TileActionModel
        {
            return (TTileAction)Board.Tiles[CurrentTileIndex].Action;
        }

        /// <summary>
        /// Replaces the whole progress and rebuilds mission wrappers so their states follow it;
        /// side missions are untouched because their progress is kept in
        /// Model.SideMissionsProgress, not in Progress.
        /// </summary>
        public void SetProgress(MinigameProgressBaseModel progress)
        {
            Model.Progress = progress;
            RefreshMissionModels();
        }

        public void SetOutOfDiceState(bool triggered)
        {
            OutOfDiceTriggered = triggered;
        }

        public void UpdatePushButton(bool enabled)
        {
            IsPushButtonEnabled = enabled;
        }

        public void UpdateWidgetData(DiceWidgetDataModel widgetData)
        {
            WidgetData = widgetData;
        }

        /// <summary>
        /// Swaps only the mission configurations, then rebuilds wrappers so rewards and board
        /// themes reflect the new list.
        /// </summary>
        public void UpdateRewardsPerMission(IReadOnlyList<MissionConfigurationModel> missions)
        {
            Model.Configuration.Missions = missions;
            RefreshMissionModels();
        }

        /// <summary>
        /// Both collections are rebuilt because both wrapper kinds take their configuration half
        /// from the replaced object.
        /// </summary>
        public void SetConfiguration(ConfigurationBaseModel configuration)
        {
            Model.Configuration = configuration;
            RefreshSideMissionModels();
            RefreshMissionModels();
        }

        public void SetAnimationConfig(MinigameUiConfig uiConfig)
        {
            UiConfig = uiConfig;
        }

        /// <summary>
        /// Writes the index into progress with no range check and no wrapper refresh, since tile
        /// position is not part of the mission wrappers.
        /// </summary>
        public void SetCurrentTile(int index)
        {
            Model.Progress.CurrentTileIndex = index;
        }

        public void SetRolls(int rolls)
        {
            Model.Inventory.Rolls = rolls;
        }

        public void SetMovementState(MovementState state)
        {
            MovementState = state;
        }

        public void SetAutoRollState(bool state)
        {
            IsAutoRoll = state;
        }

        public void SetGameSpeedIncreaseState(bool state)
        {
            GameSpeedIncreased = state;
        }

        /// <summary>
        /// Adds a delta, so a negative value subtracts; neither this nor AddPoints clamps against
        /// zero or MaxPoints.
        /// </summary>
        public void AddRolls(int rolls)
        {
            Model.Inventory.Rolls += rolls;
        }

        public void AddPoints(int points)
        {
            Model.Inventory.CurrentPoints += points;
        }

        /// <summary>
        /// Pairs side mission configuration with progress by Id and keys the wrappers by Id; a
        /// repeated Id among the wrappers makes ToDictionary throw. The dictionary is replaced
        /// wholesale, so Current values set on old wrappers are discarded in favour of stored
        /// progress.
        /// </summary>
        private void RefreshSideMissionModels()
        {
            SideMissions = Model.Configuration.SideMissions.JoinSafe(Model.SideMissionsProgress,
                m => m.Id,
                m => m.Id,
                (r, p) => new SideMissionModelWrapper(r, p))
                .ToDictionary(w => w.Id, w => w);
        }

        /// <summary>
        /// Pairs mission configuration with progress by Index; note the wrapper constructor takes
        /// progress first, the reverse of the lambda's parameter order.
        /// </summary>
        private void RefreshMissionModels()
        {
            Missions = Model.Configuration.Missions.JoinSafe(Model.Progress.Missions,
                    m => m.Index,
                    m => m.Index,
                    (r, p) => new MissionModelWrapper(p, r));
        }
    }

    /// <summary>
    /// Plain mutable timing and tooltip settings; the views factory loads them per theme, falling
    /// back to a caller-supplied default.
    /// </summary>
    public class MinigameUiConfig
    {
        public int PointsMeterFillDurationMs;
        public int PointsMeterDelayMs;
        public int SideMissionUpdateDurationMs;
        public int MeepleJumpDurationMs;
        public int MeepleJumpFastDurationMs;
        public bool ShowOutOfDiceTooltip;
    }

    /// <summary>
    /// Helper internal model which merges configuration with progress
    /// to avoid relations between mission progress and mission rewards
    /// </summary>
    public class MissionModelWrapper
    {
        public readonly int Index;
        public readonly MissionState State;
        public readonly IReadOnlyList<RewardModel> DashboardRewards;
        public readonly IReadOnlyList<RewardModel> MinimapRewards;
        public readonly string BoardTheme;

        public MissionModelWrapper(MissionProgressModel progress, MissionConfigurationModel configuration)
        {
            BoardTheme = configuration.BoardTheme;
            Index = progress.Index;
            State = progress.State;
            DashboardRewards = configuration.DashboardRewards;
            MinimapRewards = configuration.MinimapRewards;
        }
    }

    public class SideMissionModelWrapper
    {
        public readonly int Id;
        public readonly int Goal;
        public readonly IReadOnlyList<RewardModel> Rewards;
        public readonly string TargetHeader;

        public SideMissionModelWrapper(SideMissionConfigurationModel configuration, SideMissionProgressModel progress)
        {
            Id = configuration.Id;
            Goal = configuration.Goal;
            Rewards = configuration.Rewards;
            TargetHeader = configuration.TargetHeader;
            Current = progress.Current;
        }

        /// <summary>
        /// The only mutable member, so side mission progress can be advanced on the wrapper in
        /// place during a roll.
        /// </summary>
        public int Current { get; set; }

        /// <summary>
        /// Builds the wrapper for the side mission that follows a completed one, from the next
        /// configuration and progress carried by the action.
        /// </summary>
        public static SideMissionModelWrapper FromCompleteEventAction(CompleteSideMissionStepActionModel action)
        {
            return new SideMissionModelWrapper(action.NextSideMissionConfiguration, action.NextSideMissionProgress);
        }
    }
}
