/*
 * Binds an item display component to the featured view by looking up an icon path for its reward
 * type and item id, then calling the matching setup method on the view facade. When no icon path
 * is found, nothing is set up and no error is raised. The asynchronous entry point wraps the
 * component in a new PreloadComponentModel, runs the synchronous bind and returns an already
 * completed task.
 */
using BB.Assets.Download;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Preloading.Models;
using BB.Features.FeaturedSystem.Preloading.Settings;
using BB.Features.FeaturedSystem.Views;
using BB.Features.Models.Rewards;
using Core.Utils;
using System.Threading.Tasks;

namespace BB.Features.FeaturedSystem.Modules.ItemDisplay.Components
{
    public class ItemDisplayComponentBinder : ComponentBinderBase<ItemDisplayComponent>
    {
        private readonly FeatureSystemAssetsMapping _assetsMapping;
        private readonly IRemoteResourceLoader _remoteResourceLoader;

        public ItemDisplayComponentBinder(IFeaturedSystemPreloadingSettings featuredSystemPreloadingSettings, FeatureSystemAssetsMapping assetsMapping, IRemoteResourceLoader remoteResourceLoader) :
            base(FeaturedSystem.Components.Model.ComponentType.ItemDisplay, featuredSystemPreloadingSettings)
        {
            _assetsMapping = assetsMapping;
            _remoteResourceLoader = remoteResourceLoader;
        }

        protected override void OnBind(PreloadComponentModel preloadComponent, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
            var component = (ItemDisplayComponent) preloadComponent.Component;
            if(_assetsMapping.TryGetIconPath(component.ItemType, component.ItemId, out string assetPath))
            {
                // Every setup call gets the component name, the description and the remote
                // resource loader; daubers, emoticons and other items use different setup methods.
                switch(component.ItemType)
                {
                    case RewardType.Dauber:
                        viewFacade.SetupDauberItemDisplay(component.Name, assetPath, component.Description, _remoteResourceLoader);
                        break;
                    // Collections and frames share the generic setup with the flag true, while the
                    // default case passes false.
                    case RewardType.Collection:
                    case RewardType.Frame:
                        viewFacade.SetupItemDisplay(component.Name, assetPath, component.Description, _remoteResourceLoader, true);
                        break;
                    case RewardType.Smilie:
                        // Emoticons are set up by a numeric content id taken from the icon path; a
                        // negative id skips setup without any error.
                        var contentId = FeatureSystemAssetsMapping.GetContentId(assetPath);
                        if(contentId >= 0)
                        {
                            viewFacade.SetupEmoticonItemDisplay(component.Name, contentId, component.Description, _remoteResourceLoader);
                        }
                        break;
                    default:
                        viewFacade.SetupItemDisplay(component.Name, assetPath, component.Description, _remoteResourceLoader, false);
                        break;
                }
            }
        }

        protected override Task OnBindAsync(ItemDisplayComponent component, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
            OnBind(new PreloadComponentModel(component), viewFacade, bindingContext);
            return TaskUtils.CompletedTask;
        }
    }
}
