using BB.Features.FeaturedSystem.Preloading;

namespace BB.Features.FeaturedSystem.Modules.StyledUi.Preloading
{
    /// <summary>
    /// Preloads the style UI a styled UI component shows before the feature's view is bound.
    /// </summary>
    public interface IStyledUiComponentPreloader : IFeatureComponentPreloader<PreloadStyledUiComponentModel>
    {
    }
}
