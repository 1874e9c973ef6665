/*
 * Template view from which anticipator nodes are taken by int id. Each Try method returns false
 * when no node is found and otherwise outputs a ControlNode, one for the background and one for
 * the overlay.
 */
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Views
{
    public interface IAnticipatorTemplateView : ISlotCityView
    {
        bool TryExtractBackground(int id, out ControlNode anticipator);
        bool TryExtractOverlay(int id, out ControlNode anticipator);
    }
}
