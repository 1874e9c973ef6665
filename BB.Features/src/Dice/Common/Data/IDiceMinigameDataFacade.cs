/*
 * Declares the internal read side of the dice minigame state. Every member is a get-only property
 * or the single generic tile action query. Consumers read the theme, board, tile, rolls, points,
 * missions, timing and UI settings through this one facade.
 */
using BB.Features.Dice.Common.Movement;
using BB.Features.Dice.Communication.Models.Common;
using BB.Features.Dice.Communication.Models.GetData;
using BB.Features.Dice.Communication.Models.GetData.Actions;
using BB.Features.Dice.Controllers;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Models.Rewards;
using BB.Features.SaveUpGame;
using System;
using System.Collections.Generic;

namespace BB.Features.Dice.Common.Data
{
    internal interface IDiceMinigameDataFacade
    {
        bool ShowBoosterPromoIndication { get; }
        /// <summary>
        /// This is nullable, unlike ExpirationDate, so callers must handle null before treating it
        /// as a date.
        /// </summary>
        DateTime? DoubleDiceBoosterExpiration { get; }
        bool IsAutoRoll { get; }
        int DiceId { get; }
        int CurrentTileIndex { get; }
        int CurrentMissionIndex { get; }
        int RollsCount { get; }
        string ThemeName { get; }
        BoardModel Board { get; }
        DateTime ExpirationDate { get; }
        int CurrentPoints { get; }
        int MaxPoints { get; }
        MinigameCompletionType CompletionType { get; }
        MovementState MovementState { get; }
        bool GameSpeedIncreased { get; }
        MinigameTutorialModel Tutorial { get; }
        MinigameUiConfig UiConfig { get; }
        string ConfigurationHash { get; }

        IReadOnlyList<RewardModel> EventRewards { get; }

        IReadOnlyList<MissionModelWrapper> Missions { get; }

        ProgressBarModel ProgressBar { get; }

        bool IsLastMission { get; }

        bool IsDicePointsHighlightEnabled { get; }

        FeatureModel[] GetDataFeatures { get; }

        bool OutOfDiceTriggered { get; }

        bool IsPushButtonEnabled { get; }

        bool IsFirstOpening { get; }

        /// <summary>
        /// This is exposed as a mutable HashSet of int, so holders can add to it through the
        /// getter; an id added twice is stored only once.
        /// </summary>
        HashSet<int> SideMissionsUpdatedDuringCurrentRoll { get; }

        SaveUpGameSource Source { get; }

        DiceWidgetDataModel WidgetData { get; }

        /// <summary>
        /// The query is generic over TileActionModel subtypes, so the caller names the tile action
        /// type it expects.
        /// </summary>
        TTileAction GetCurrentTileAction<TTileAction>()
            where TTileAction : TileActionModel;
    }
}
