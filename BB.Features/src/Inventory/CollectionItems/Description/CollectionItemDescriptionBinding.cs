/*
 * Registers CollectionItemViewModel to be shown with CollectionItemDescriptionTemplateView, and
 * passes the scroll item cache through to the DataViewBinding base.
 */
using BB.Features.Inventory.CollectionItems.Models;
using BB.Features.Inventory.CollectionItems.Description.Views;
using BB.UI.ModelView;

namespace BB.Features.Inventory.CollectionItems.Description
{
	public class CollectionItemDescriptionBinding : DataViewBinding
	{
        public CollectionItemDescriptionBinding(IScrollItemCache scrollItemCache) : base(scrollItemCache)
        {
			Bind<CollectionItemViewModel, CollectionItemDescriptionTemplateView>();
        }
    }
}
