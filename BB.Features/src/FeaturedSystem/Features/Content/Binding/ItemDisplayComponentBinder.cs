/*
 * Binds an item display by looking up an icon path for the item's reward type and id, then
 * choosing a view setup by type. Daubers, frames and collections, Smilie emoticons and all other
 * types each take a different view call. If no icon path is found, nothing is set up and nothing
 * is logged.
 */
using System.Threading.Tasks;
using BB.Assets.Download;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Views;
using Core.Utils;

namespace BB.Features.FeaturedSystem.Features.Content.Binding
{
    public class ItemDisplayComponentBinder : ComponentBinderBase<ItemDisplayComponent>
    {
        private readonly FeatureSystemAssetsMapping _assetsMapping;
        private readonly IRemoteResourceLoader _remoteResourceLoader;

        public ItemDisplayComponentBinder(FeatureSystemAssetsMapping assetsMapping, IRemoteResourceLoader remoteResourceLoader)
            : base(ComponentType.ItemDisplay)
        {
            _assetsMapping = assetsMapping;
            _remoteResourceLoader = remoteResourceLoader;
        }

        protected override Task OnBindAsync(ItemDisplayComponent component, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
            if (_assetsMapping.TryGetIconPath(component.ItemType, component.ItemId, out string icon))
            {
                if (component.ItemType == BB.Features.Models.Rewards.RewardType.Dauber)
                {
                    viewFacade.SetupDauberItemDisplay(component.Name, icon, component.Description, _remoteResourceLoader);
                }
                else if (component.ItemType == BB.Features.Models.Rewards.RewardType.Frame || component.ItemType == BB.Features.Models.Rewards.RewardType.Collection)
                {
                    // Frames and collections use the same setup as the generic branch, but with an
                    // extra true argument.
                    viewFacade.SetupItemDisplay(component.Name, icon, component.Description, _remoteResourceLoader, true);
                }
                else if (component.ItemType == BB.Features.Models.Rewards.RewardType.Smilie)
                {
                    // For Smilie, the icon path is turned into a numeric content id. A negative id
                    // means none was found, and the component is then skipped without a log.
                    var contentId = FeatureSystemAssetsMapping.GetContentId(icon);
                    if (contentId >= 0)
                    {
                        viewFacade.SetupEmoticonItemDisplay(component.Name, contentId, component.Description, _remoteResourceLoader);
                    }
                }
                else
                {
                    viewFacade.SetupItemDisplay(component.Name, icon, component.Description, _remoteResourceLoader);
                }
            }

            return TaskUtils.CompletedTask;
        }
    }
}
