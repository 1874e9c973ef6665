/*
 * Lets a quest tile's progress bar be filled in from a QuestTileProgressBarModel in one call.
 */
using BB.Features.QuestsV2.QuestsScreen.Models;

namespace BB.Features.QuestsV2.QuestsScreen.Views.Components
{
    internal interface IQuestTileProgressBarComponent
    {
        void SetupProgress(QuestTileProgressBarModel questTileProgressBarModel);
    }
}
