/*
 * Asset setup step. CanSetup tests a path, and Setup configures an image loader component against
 * a featured view facade.
 */
namespace BB.Features.FeaturedSystem.Features.Content.Binding
{
    using BB.Features.FeaturedSystem.Components.Model;
    using BB.Features.FeaturedSystem.Views;
    
    public interface ISetupAsset
    {
        bool CanSetup(string path);
        void Setup(ImageLoaderComponent component, IFeaturedViewFacade viewFacade);
    }
}
