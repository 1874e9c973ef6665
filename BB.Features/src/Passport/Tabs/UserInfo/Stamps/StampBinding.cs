/*
 * Registers StampTemplateView as the view for StampViewModel items, in a binding built on a
 * scroll-item cache.
 */
using BB.Features.Passport.Tabs.UserInfo.Stamps.Views;
using BB.UI.ModelView;

namespace BB.Features.Passport.Tabs.UserInfo.Stamps
{
    internal class StampBinding : DataViewBinding
    {
        public StampBinding(IScrollItemCache scrollItemCache) : base(scrollItemCache)
        {
            Bind<StampViewModel, StampTemplateView>();
        }
    }
}
