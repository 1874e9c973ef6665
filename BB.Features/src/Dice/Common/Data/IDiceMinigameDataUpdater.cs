/*
 * Declares the internal write side of the dice minigame state. It is mostly void setters and
 * adders for tile, rolls, points, flags, configuration and progress, plus a side missions
 * dictionary keyed by int.
 */
using BB.Features.Dice.Common.Movement;
using BB.Features.Dice.Communication.Models.Common;
using BB.Features.Dice.Communication.Models.GetData;
using System.Collections.Generic;

namespace BB.Features.Dice.Common.Data
{
    internal interface IDiceMinigameDataUpdater
    {
        void SetCurrentTile(int index);

        void SetRolls(int rolls);

        void SetMovementState(MovementState state);

        void SetAutoRollState(bool state);

        void SetGameSpeedIncreaseState(bool state);

        void AddRolls(int rolls);

        void AddPoints(int points);

        void SetAnimationConfig(MinigameUiConfig uiConfig);

        void UpdateRewardsPerMission(IReadOnlyList<MissionConfigurationModel> missions);

        void SetConfiguration(ConfigurationBaseModel configuration);

        void SetProgress(MinigameProgressBaseModel progress);

        void SetOutOfDiceState(bool triggered);

        void UpdatePushButton(bool enabled);

        /// <summary>
        /// This is the only non-void member: an IDictionary rather than a read-only view, so
        /// callers can add or replace side missions by key directly.
        /// </summary>
        IDictionary<int, SideMissionModelWrapper> SideMissions { get; }

        void UpdateWidgetData(DiceWidgetDataModel widgetData);
    }
}
