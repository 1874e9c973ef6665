/*
 * Bundles mission, board, event-reward and side-mission settings, a booster promo flag and a
 * configuration hash string.
 */
namespace BB.Features.Dice.Communication.Dtos.GetData
{
    public class ConfigurationDto
    {
        public string configurationHash;
        public MissionRewardsDto[] missions;
        public BoardDto board;
        public DiceEventDataDto diceEventData;
        public SideMissionsConfigurationDto[] sideMissions;
        public bool showBoosterPromoIndicator;
    }
}
