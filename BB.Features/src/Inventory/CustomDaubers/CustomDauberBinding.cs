/*
 * Maps each CustomDauberViewModel to a CustomDauberTemplateView, so scroll lists built on the
 * shared item cache draw every dauber entry with that template.
 */
using BB.Features.Inventory.CustomDaubers.Models;
using BB.Features.Inventory.CustomDaubers.Views;
using BB.UI.ModelView;

namespace BB.Features.Inventory.CustomDaubers
{
    public class CustomDauberBinding : DataViewBinding
    {
        public CustomDauberBinding(IScrollItemCache scrollItemCache) : base(scrollItemCache)
        {
            Bind<CustomDauberViewModel, CustomDauberTemplateView>();
        }
    }
}
