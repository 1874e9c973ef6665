/*
 * Plain holder that groups the main view and container references for one city.
 */
using Monosyne.Scene.V3;
using BB.Slots.Common.Views.Layout;

namespace BB.Slots.Common.Views
{
    public class CityViews
    {
        public ISlotLayoutView SlotLayoutView;
        public IBackgroundView BackgroundView;
        public ContainerNode SlotSnapshotContainer;
        public ContainerNode TopMostContainer;
    }
}
