/*
 * Supplies the tab that the quests screen opens on.
 */
using BB.Features.QuestsV2.QuestsScreen.Common;

namespace BB.Features.QuestsV2
{
    internal interface IQuestsScreenOpeningTabProvider
    {
        QuestsScreenTab OpeningTab { get; }
    }
}
