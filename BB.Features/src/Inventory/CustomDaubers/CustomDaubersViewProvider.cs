/*
 * Supplies dauber views through the shared inventory provider base, passing the resource command
 * and a one-slot path template that matches the path the tab controller fills with a dauber id.
 */
using BB.Features.Inventory.CustomDaubers.Views;
using BB.Features.Resources;
using Monosyne.Components;

namespace BB.Features.Inventory.CustomDaubers
{
    public class CustomDaubersViewProvider : InventoryViewProviderBase<ICustomDauberView>
    {
        public CustomDaubersViewProvider(ICreateResourceCommand createResourceCommand) : base(createResourceCommand, "dynamic/features/daubers/{0}/dauber.object")
        {
        }
    }
}
