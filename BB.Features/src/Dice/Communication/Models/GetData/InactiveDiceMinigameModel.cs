/*
 * Inactive minigame model with id 0, a zero-tick date, completion type Multiboard, both flags
 * false, and null for every reference member except the supplied features.
 */
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.Dice.Communication.Models.GetData
{
    internal class InactiveDiceMinigameModel : DiceMinigameBaseModel
    {
        public InactiveDiceMinigameModel(FeatureModel[] features) : base(0, null,
            new System.DateTime(0), MinigameCompletionType.Multiboard,
            null, null, null, null, null, false, false, features)
        {
        }
    }
}
