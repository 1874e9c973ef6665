/*
 * Common model for a dice minigame. Identity, theme, expiration, completion type, active flag,
 * features, inventory, tutorial and side-mission progress are fixed at construction. Configuration
 * and Progress are settable properties typed to the shared base classes. The subclasses here each
 * fix CompletionType and narrow the progress and configuration parameter types, while
 * InactiveDiceMinigameModel passes null for most members.
 */
using System;
using System.Collections.Generic;
using BB.Features.Dice.Communication.Models.Common;
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.Dice.Communication.Models.GetData
{
    public class DiceMinigameBaseModel
    {
        public readonly int Id;
        public readonly string ThemeName;
        public readonly DateTime ExpirationDate;
        public readonly MinigameCompletionType CompletionType;
        public readonly bool Active;
        public readonly bool IsFirstOpening;
        public readonly FeatureModel[] Features;
        
        public readonly InventoryModel Inventory;
        public readonly MinigameTutorialModel Tutorial;
        public readonly IReadOnlyList<SideMissionProgressModel> SideMissionsProgress;

        /// <summary>
        /// Defaults are active = true and features = null. No argument is checked, so any reference
        /// member may be null.
        /// </summary>
        public DiceMinigameBaseModel(
            int id,
            string themeName,
            DateTime expirationDate,
            MinigameCompletionType completionType,
            InventoryModel inventory,
            MinigameProgressBaseModel progress,
            ConfigurationBaseModel configuration,
            MinigameTutorialModel tutorial,
            IReadOnlyList<SideMissionProgressModel> sideMissionsProgress,
            bool isFirstOpening,
            bool active = true,
            FeatureModel[] features = null)
        {
            this.Id = id;
            this.ThemeName = themeName;
            this.ExpirationDate = expirationDate;
            this.CompletionType = completionType;
            this.Active = active;
            this.Features = features;
            this.Inventory = inventory;
            this.Tutorial = tutorial;
            this.SideMissionsProgress = sideMissionsProgress;

            this.Configuration = configuration;
            this.Progress = progress;
            this.IsFirstOpening = isFirstOpening;
        }

        /// <summary>
        /// Unlike the readonly fields, Configuration and Progress can be replaced after
        /// construction, so code holding this model may see them change.
        /// </summary>
        public ConfigurationBaseModel Configuration { set; get; }
        public MinigameProgressBaseModel Progress { set; get; }
    }
}
