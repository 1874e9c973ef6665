/*
 * Collects the composition modules that together make up the featured system and exposes them
 * through IModules. Each entry is an ICompositionModule; as VideoLoaderComponentModule shows, such
 * a module registers binders, factories and preloaders with a container builder. The single
 * property builds a fresh array of twenty module instances each time it is read. Nothing is cached
 * or shared between reads.
 */
using System.Collections.Generic;
using BB.Features.Composition.Infra;
using BB.Features.FeaturedSystem.Modules.Animation;
using BB.Features.FeaturedSystem.Modules.Button;
using BB.Features.FeaturedSystem.Modules.DynamicText;
using BB.Features.FeaturedSystem.Modules.FriendsList;
using BB.Features.FeaturedSystem.Modules.ImageLoader;
using BB.Features.FeaturedSystem.Modules.ItemDisplay;
using BB.Features.FeaturedSystem.Modules.MultiReward;
using BB.Features.FeaturedSystem.Modules.OptionalContent;
using BB.Features.FeaturedSystem.Modules.OverlayConfig;
using BB.Features.FeaturedSystem.Modules.ProductPurchases;
using BB.Features.FeaturedSystem.Modules.ProductPurchases.CashPurchases;
using BB.Features.FeaturedSystem.Modules.ProductPurchases.IacPurchases;
using BB.Features.FeaturedSystem.Modules.RewardView;
using BB.Features.FeaturedSystem.Modules.StyledUi;
using BB.Features.FeaturedSystem.Modules.SubmitForm;
using BB.Features.FeaturedSystem.Modules.TimeCounter;
using BB.Features.FeaturedSystem.Modules.TrsTextField;
using BB.Features.FeaturedSystem.Modules.VideoAds;
using BB.Features.FeaturedSystem.Modules.VideoLoader;
using BB.Features.SelectBundles.Composition;

namespace BB.Features.FeaturedSystem.Modules
{
    public class FeaturedSystemModules : IModules
    {
        /// <summary>
        /// This is an expression-bodied getter, so every read allocates new module objects and two
        /// enumerations yield distinct instances. To include a module in this set, add its instance
        /// to the array. The VideoLoaderComponentModule entry is what brings in the video binder,
        /// factory and preloader registered further down.
        /// </summary>
        public IEnumerable<ICompositionModule> Modules =>
            new ICompositionModule[]
            {
                new ProductPurchasesModule(),
                new CashPurchasesModule(),
                new IacPurchasesModule(),
                new FriendsListModule(),
                new DynamicTextModule(),
                new SubmitFormModule(),
                new TrsTextFieldModule(),
                new StyledUiComponentModule(),
                new MultiRewardComponentModule(),
                new SelectBundlesModule(),
                new VideoAdsModule(),
                new VideoLoaderComponentModule(),
                new OverlayConfigModule(),
                new TimeCounterModule(),
                new ItemDisplayComponentModule(),
                new RewardViewComponentModule(),
                new AnimationModule(),
                new OptionalContentModule(),
                new ImageLoaderModule(),
                new ButtonModule()
            };
    }
}
