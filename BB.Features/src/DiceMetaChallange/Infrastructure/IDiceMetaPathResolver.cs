/*
 * Returns string paths for the scenes and assets of the dice meta feature, through one
 * parameterless getter per item. The items cover the tutorial, rewards map, minigame, reward views
 * and their animations, dice, arrows, special boxes, sounds and config.
 */
namespace BB.Features.DiceMetaChallange.Infrastructure
{
    /// <summary>
    /// Позволяет legacy коду получить путь до сцен Dice of war meta
    /// </summary>
    internal interface IDiceMetaPathResolver
    {
        string GetTutorialViewPath();
        string GetRewardsMapViewPath();
        string GetMinigameViewPath();
        string GetMiniGameBigWinTileViewPath();
        string GetMiniGameRewardBackgroundPath();
        string GetDaoubleRewardLabelPath();
        string GetExtraDiceIconPath();
        string GetDicePointsIconPath();
        string GetDicePointsBigIconPath();
        string GetMiniGamePinPath();
        /// <summary>
        /// Ordinary and extra throwing dice have separate paths.
        /// </summary>
        string GetThrowingDicePath();
        string GetExtraThrowingDicePath();
        string GetDiceIndicatorViewPath();
        /// <summary>
        /// Forward and backward arrows each have one path for the icon and another for the text.
        /// </summary>
        string GetForwardArrowIconViewPath();
        string GetForwardArrowTextViewPath();
        string GetBackwardArrowIconViewPath();
        string GetBackwardArrowTextViewPath();
        string GetSpecialBoxPath();
        /// <summary>
        /// Single and double special box animations also use distinct paths.
        /// </summary>
        string GetSpecialBoxAnimPath();
        string GetDoubleSpecialBoxAnimPath();
        string GetRewardMediumPath();
        string GetRewardSmallPath();
        string GetRewardBigPath();
        string GetTileAnimPath();
        string GetBigWinAnimPath();
        string GetJackpotDiceSignPath();
        string GetRewardMediumIconPath();
        string GetSoundsScenePath();
        string GetTutorialVideoViewPath();
        string GetOutOfDiceTooltipPath();
        string GetConfigPath();
        
    }
}
