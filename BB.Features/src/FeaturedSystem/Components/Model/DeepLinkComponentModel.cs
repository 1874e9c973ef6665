/*
 * Marker model for deep-link components; it adds no data.
 */
namespace BB.Features.FeaturedSystem.Components.Model
{
    public class DeepLinkComponentModel : ComponentModel
    {
        public DeepLinkComponentModel() : base(ComponentType.DeepLink)
        {
        }
    }
}
