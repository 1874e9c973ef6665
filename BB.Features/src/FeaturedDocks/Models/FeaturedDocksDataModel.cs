using BB.Features.Chef.Domain.Models;

namespace BB.Features.FeaturedDocks.Models
{
    /// <summary>
    /// The badge data the server sends for one dock item, kept by the badge data repository and
    /// changed in place by its update helpers.
    /// </summary>
    public class FeaturedDocksDataModel
    {
        public CardInfo.BadgeType BadgeType;
        public int? Counter;
        public int? AdditionalItemType;
        public FeaturedDocksBonusModel Bonus;
        public ChefGoldenPantryModel GoldenPantry;
        public int? ProgressBar;
        public CardInfo.BadgeState BadgeState;
        public int? CurrentMission;
        public ChefGardenStatusModel GardenStatus;
        public ChefMissionModel ChefMissionStatus;

        public FeaturedDocksDataModel(CardInfo.BadgeType badgeType, int? counter, int? additionalItemType,
            FeaturedDocksBonusModel bonus, ChefGoldenPantryModel goldenPantry, int? progressBar,
            CardInfo.BadgeState badgeState, int? currentMission, ChefGardenStatusModel gardenStatus,
            ChefMissionModel chefMissionStatus)
        {
            BadgeType = badgeType;
            Counter = counter;
            AdditionalItemType = additionalItemType;
            Bonus = bonus;
            GoldenPantry = goldenPantry;
            ProgressBar = progressBar;
            BadgeState = badgeState;
            CurrentMission = currentMission;
            GardenStatus = gardenStatus;
            ChefMissionStatus = chefMissionStatus;
        }

        /// <summary>
        /// A level is available while the badge state allows a change; Collect means it is not.
        /// </summary>
        public bool IsLevelAvailable => BadgeState == CardInfo.BadgeState.AvailableForChange;
    }
}
