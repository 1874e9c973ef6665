/*
 * Always reports the Daily tab as the tab the quests screen opens on.
 */
using BB.Features.QuestsV2.QuestsScreen.Common;

namespace BB.Features.QuestsV2.QuestsScreen
{
    internal class QuestsScreenOpeningTabProvider : IQuestsScreenOpeningTabProvider
    {
        public QuestsScreenTab OpeningTab => QuestsScreenTab.Daily;
    }
}
