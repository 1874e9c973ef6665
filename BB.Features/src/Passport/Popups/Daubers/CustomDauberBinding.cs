/*
 * Pairs CustomDauberViewModel data with CustomDauberTemplateView views for data-view binding, and
 * passes the scroll item cache on to the base class.
 */
using BB.Features.Passport.Popups.Daubers.Models;
using BB.Features.Passport.Popups.Daubers.Views;
using BB.UI.ModelView;

namespace BB.Features.Passport.Popups.Daubers
{
    public class CustomDauberBinding : DataViewBinding 
    {
        public CustomDauberBinding(IScrollItemCache scrollItemCache) : base(scrollItemCache)
        {
            Bind<CustomDauberViewModel, CustomDauberTemplateView>();
        }
    }
} 
