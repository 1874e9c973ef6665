/*
 * Shared quests screen state: a settable view config model and a read-only panel skin string.
 */
using BB.Features.QuestsV2.QuestsScreen.Models;

namespace BB.Features.QuestsV2.QuestsScreen.Common
{
    internal interface IQuestsScreenContext
    {
        QuestsScreenViewConfigModel ViewConfigModel { get; set; }

        string PanelSkin { get; }
    }
}
