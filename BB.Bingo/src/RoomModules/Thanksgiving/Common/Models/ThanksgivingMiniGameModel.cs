/*
 * The mini-game result: the main level, whether the level was completed and an optional additional
 * level.
 */
namespace BB.Bingo.RoomModules.Thanksgiving.Common.Models
{
    internal class ThanksgivingMiniGameModel
    {
        public readonly ThanksgivingMiniGameLevelModel MainLevelModel;
        public readonly bool IsLevelCompleted;
        public readonly ThanksgivingMiniGameLevelModel AdditionalLevelModel;

        public ThanksgivingMiniGameModel(
            ThanksgivingMiniGameLevelModel mainLevelModel,
            bool isLevelCompleted,
            ThanksgivingMiniGameLevelModel additionalLevelModel = null)
        {
            MainLevelModel = mainLevelModel;
            IsLevelCompleted = isLevelCompleted;
            // AdditionalLevelModel is null when the constructor gets no additional level.
            AdditionalLevelModel = additionalLevelModel;
        }
    }
}
