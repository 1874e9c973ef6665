/*
 * Creates the desktop slot layout by asking the injected UI factory for a DesktopSlotLayoutView
 * and returning it as ISlotLayoutView.
 */
using BB.Assets;

namespace BB.Slots.Common.Views.Layout
{
    internal class DesktopSlotLayoutFactory: ISlotLayoutFactory
    {
        private readonly IUiFactory _factory;

        public DesktopSlotLayoutFactory(IUiFactory factory)
        {
            _factory = factory;
        }

        public ISlotLayoutView CreateLayout()
        {
            return _factory.Create<DesktopSlotLayoutView>();
        }
    }
}
