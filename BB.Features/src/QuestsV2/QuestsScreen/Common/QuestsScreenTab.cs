/*
 * Quests screen tabs: Daily, which is 0 and the default, and Reward, which is 1.
 */
namespace BB.Features.QuestsV2.QuestsScreen.Common
{
    internal enum QuestsScreenTab
    {
        Daily = 0,
        Reward = 1
    }
}
