/*
 * Builds the Multiboard variant of a dice minigame by forwarding every argument unchanged to
 * DiceMinigameBaseModel, inserting only the completion type, which later code reads to tell
 * variants apart.
 */
using System;
using System.Collections.Generic;
using BB.Features.Dice.Communication.Models.Common;
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.Dice.Communication.Models.GetData.Multiboard
{
    /// <summary>
    /// Multiboard minigame; the completion type is fixed to Multiboard, and the typed parameters
    /// pin the progress and configuration.
    /// </summary>
    public class MultiboardMinigameModel : DiceMinigameBaseModel
    {
        /// <summary>
        /// Omitting active and features gives true and null. The Multiboard types restrict only
        /// what is passed here, since the base stores Progress and Configuration as its base types.
        /// </summary>
        public MultiboardMinigameModel(int id,
            string themeName,
            DateTime expirationDate,
            InventoryModel inventory,
            MultiboardProgressModel progress,
            MultiboardConfigurationModel configuration,
            MinigameTutorialModel tutorial,  
            IReadOnlyList<SideMissionProgressModel> sideMissions,
            bool isFirstOpening,
            bool active = true, FeatureModel[] features = null) : base(id, themeName, expirationDate,
            MinigameCompletionType.Multiboard, inventory, progress, configuration, tutorial, sideMissions, isFirstOpening,
            active, features)
        {
        }
    }
}
