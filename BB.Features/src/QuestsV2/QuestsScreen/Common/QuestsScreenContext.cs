/*
 * Holds the quests screen view configuration for its scope and exposes the panel skin from it;
 * ViewConfigModel must be set before PanelSkin is read.
 */
using BB.Features.Composition.Infra;

namespace BB.Features.QuestsV2.QuestsScreen.Common
{
    internal class QuestsScreenContext : IQuestsScreenContext
    {
        public Models.QuestsScreenViewConfigModel ViewConfigModel { get; set; }
        
        public string PanelSkin => ViewConfigModel.PanelSkin;
    }
}
