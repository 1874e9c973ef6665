/*
 * Two read-only flags, set at construction, that tell whether the rule screen and the map screen
 * should be shown.
 */
namespace BB.Features.Dice.Communication.Models.GetData
{
    public class MinigameTutorialModel
    {
        public readonly bool ShowRuleScreen;
        public readonly bool ShowMapScreen;
        
        public MinigameTutorialModel(bool showRuleScreen, bool showMapScreen)
        {
            this.ShowRuleScreen = showRuleScreen;
            this.ShowMapScreen = showMapScreen;
        }
    }
}
