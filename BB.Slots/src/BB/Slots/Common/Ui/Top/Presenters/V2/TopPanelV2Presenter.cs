/*
 * V2 top panel presenter that adds nothing to TopPanelPresenterBase beyond passing the panel
 * through.
 */
using BB.Slots.Common.Ui.Top.Presenters.Common;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Top.Presenters.V2
{
    internal class TopPanelV2Presenter : TopPanelPresenterBase
    {
        public TopPanelV2Presenter(ControlNode panel) : base(panel)
        {
        }
    }
}
