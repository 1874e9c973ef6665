/*
 * Snakes and ladders variant of the dice minigame model. It requires the matching progress and
 * configuration types and forwards everything to the base constructor, fixing CompletionType to
 * MinigameCompletionType.SnakesAndLadders.
 */
using System;
using System.Collections.Generic;
using BB.Features.Dice.Communication.Models.Common;
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.Dice.Communication.Models.GetData.SnakesAndLadders
{
    public class SnakesAndLaddersMinigameModel : DiceMinigameBaseModel
    {
        

        /// <summary>
        /// When omitted, active defaults to true and features to null, the same defaults the base
        /// constructor uses.
        /// </summary>
        public SnakesAndLaddersMinigameModel(int id, string themeName, DateTime expirationDate,
            InventoryModel inventory, SnakesAndLaddersProgressModel progress,
            SnakesAndLaddersConfigurationModel configuration, MinigameTutorialModel tutorial, 
            IReadOnlyList<SideMissionProgressModel> sideMissions,
            bool isFirstOpening,
            bool active = true, FeatureModel[] features = null) : base(id, themeName, expirationDate,
            MinigameCompletionType.SnakesAndLadders, inventory, progress, configuration, tutorial, sideMissions, isFirstOpening, active, features)
        {
        }
    }
}
