/*
 * Loads style-UI resources before a styled-UI component is bound. OnPreloadAsync runs the style
 * preloader inside the base PreloadResourceAsync, together with the model's ErrorsAggregator and
 * an error message. It then records on the model whether the outcome completed with true.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Preloading.Components;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.StyleUi;
using BB.Features.StyleUi.Common.Models;
using BB.Utils;
using Core;

namespace BB.Features.FeaturedSystem.Modules.StyledUi.Preloading
{
    public class StyledUiComponentPreloader : FeatureComponentPreloaderBase<PreloadStyledUiComponentModel>, IStyledUiComponentPreloader
    {
        private readonly IStyleUiPreloader _styleUiPreloader;

        public StyledUiComponentPreloader(IErrorHandler errorHandler, IStyleUiPreloader styleUiPreloader) : base(errorHandler)
        {
            _styleUiPreloader = styleUiPreloader;
        }

        protected override ComponentType SupportedType => ComponentType.StyledUiComponent;

        protected override async Task OnPreloadAsync(PreloadStyledUiComponentModel preloadComponentModel, CancellationToken token)
        {
            var component = preloadComponentModel.StyledUiComponent;
            var preloadStyledUiResult = await PreloadResourceAsync(() => PreloadStyleUiAsync(component.StyleUiModel, token),
                preloadComponentModel.ErrorsAggregator, "Can not load style ui resources", token);
            // A false result or an incomplete one leaves IsStyleUiPreloaded false.
            preloadComponentModel.IsStyleUiPreloaded = preloadStyledUiResult.IsCompletedAndResultTrue();
        }

        /// <summary>
        /// Wraps the bool returned by the style preloader in an OperationResult&lt;bool&gt;, which
        /// is the result type passed to PreloadResourceAsync here.
        /// </summary>
        private async Task<OperationResult<bool>> PreloadStyleUiAsync(StyleUiModel styleUiModel, CancellationToken token)
        {
            return new OperationResult<bool>(await _styleUiPreloader.PreloadAsync(styleUiModel, false, token));
        }
    }
}
