/*
 * Creates the mobile slot layout by asking the injected UI factory for a MobileSlotLayoutView and
 * returning it as ISlotLayoutView.
 */
using BB.Assets;

namespace BB.Slots.Common.Views.Layout
{
    internal class MobileSlotLayoutFactory: ISlotLayoutFactory
    {
        private readonly IUiFactory _factory;

        public MobileSlotLayoutFactory(IUiFactory factory)
        {
            _factory = factory;
        }

        public ISlotLayoutView CreateLayout()
        {
            return _factory.Create<MobileSlotLayoutView>();
        }
    }
}
