/*
 * Adventure variant of the dice minigame model. It requires adventure-specific progress and
 * configuration types and forwards everything to the base constructor, fixing CompletionType to
 * MinigameCompletionType.Adventure.
 */
using System;
using System.Collections.Generic;
using BB.Features.Dice.Communication.Models.Common;
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.Dice.Communication.Models.GetData.Adventure
{
    public class AdventureMinigameModel : DiceMinigameBaseModel
    {
        

        /// <summary>
        /// When omitted, active defaults to true and features to null, the same defaults the base
        /// constructor uses.
        /// </summary>
        public AdventureMinigameModel(int id, string themeName, DateTime expirationDate,
            InventoryModel inventory, AdventureProgressModel progress,
            AdventureConfigurationModel configuration, MinigameTutorialModel tutorial, 
            IReadOnlyList<SideMissionProgressModel> sideMissions, 
            bool isFirstOpening,
            bool active = true, FeatureModel[] features = null) :
            base(id, themeName, expirationDate, MinigameCompletionType.Adventure, inventory, progress, configuration, tutorial, sideMissions,
                isFirstOpening, active, features)
        {
        }
    }
}
