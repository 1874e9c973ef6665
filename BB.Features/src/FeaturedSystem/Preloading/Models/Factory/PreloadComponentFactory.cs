/*
 * Maps a component model to the preload model that its preloader expects. Seven component classes
 * get dedicated preload models. Anything else gets a plain PreloadComponentModel, which a
 * preloader taking the base type, such as EmptyComponentPreloader, can handle. The typed
 * preloaders cast to their own model class, so this mapping has to stay in step with them.
 */
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Modules.Button.Components;
using BB.Features.FeaturedSystem.Modules.ImageLoader.Components;
using BB.Features.FeaturedSystem.Modules.MultiReward.Components;
using BB.Features.FeaturedSystem.Modules.RewardView.Components;
using BB.Features.FeaturedSystem.Modules.StyledUi.Components;
using BB.Features.FeaturedSystem.Modules.VideoLoader.Components;

namespace BB.Features.FeaturedSystem.Preloading.Models.Factory
{
    public class PreloadComponentFactory : IPreloadComponentFactory
    {
        public PreloadComponentModel CreatePreloadComponentModel(ComponentModel component)
        {
            // The arms test the runtime class in order and the first match wins, so a subclass of
            // one of these types gets that type's preload model. A null component matches only the
            // discard arm and becomes a base model wrapping null.
            return component switch
            {
                ButtonComponent buttonComponent => new Modules.Button.Preloading.PreloadButtonComponentModel(
                    buttonComponent),
                ImageLoaderComponent imageComponent =>
                    new Modules.ImageLoader.Preloading.PreloadImageLoaderComponentModel(imageComponent),
                ComplexComponent complexComponent => new PreloadComplexComponentModel(complexComponent),
                RewardViewComponent rewardViewComponent =>
                    new Modules.RewardView.Preloading.PreloadRewardViewComponentModel(rewardViewComponent),
                MultiRewardViewComponent multiRewardViewComponent => new
                    Modules.MultiReward.Preloading.PreloadMultiRewardViewComponentModel(multiRewardViewComponent),
                StyledUiComponent styledUiComponent =>
                    new Modules.StyledUi.Preloading.PreloadStyledUiComponentModel(styledUiComponent),
                VideoLoaderComponent videoLoaderComponent => new Modules.VideoLoader.Preloading
                    .PreloadVideoLoaderComponentModel(videoLoaderComponent),
                _ => new PreloadComponentModel(component)
            };
        }
    }
}
