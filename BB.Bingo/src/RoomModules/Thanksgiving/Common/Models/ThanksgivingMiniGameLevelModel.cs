/*
 * Groups one mini-game level's tier, progress and boost models with a flag marking the additional
 * level. It also holds an optional wheel model.
 */
namespace BB.Bingo.RoomModules.Thanksgiving.Common.Models
{
    internal class ThanksgivingMiniGameLevelModel
    {
        public readonly ThanksgivingTierModel TierModel;
        public readonly ThanksgivingMiniGameProgressModel ProgressModel;
        public readonly ThanksgivingMiniGameBoostModel BoostModel;
        public readonly bool IsAdditionalLevel;
        public readonly ThanksgivingWheelModel WheelModel;

        public ThanksgivingMiniGameLevelModel(
            ThanksgivingTierModel tierModel,
            ThanksgivingMiniGameProgressModel progressModel,
            ThanksgivingMiniGameBoostModel boostModel,
            bool isAdditionalLevel,
            ThanksgivingWheelModel wheelModel = null)
        {
            TierModel = tierModel;
            ProgressModel = progressModel;
            BoostModel = boostModel;
            IsAdditionalLevel = isAdditionalLevel;
            // WheelModel stays null unless one is passed, so readers have to check it before use.
            WheelModel = wheelModel;
        }
    }
}
