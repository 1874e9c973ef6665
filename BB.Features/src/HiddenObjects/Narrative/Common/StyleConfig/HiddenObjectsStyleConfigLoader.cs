/*
 * Loads a narrative's JSON config through the resource loader, using a path built from the theme
 * and narrative ids. It turns each entry of its steps array into a style model, keeping their
 * order. The resolver supplies the location, the loader fetches and deserializes it, and the
 * converter maps each DTO.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.HiddenObjects.Common.Resources;
using BB.Features.ResourceConfig;
using BB.Features.StyleUi;
using BB.Features.StyleUi.Common.Dto;
using BB.Features.StyleUi.Common.Models;
using BB.Utils;
using Core;
using Newtonsoft.Json;

#nullable enable

namespace BB.Features.HiddenObjects.Narrative.Common.StyleConfig
{
    internal class HiddenObjectsStyleConfigLoader :
        IHiddenObjectsStyleConfigLoader
    {
        private readonly IResourceConfigLoader _configLoader;
        private readonly IHiddenObjectsPathResolver _pathResolver;
        private readonly IStyleUiConverter _styleUiConverter;

        public HiddenObjectsStyleConfigLoader(
            IResourceConfigLoader configLoader,
            IHiddenObjectsPathResolver pathResolver,
            IStyleUiConverter styleUiConverter)
        {
            _configLoader = configLoader;
            _pathResolver = pathResolver;
            _styleUiConverter = styleUiConverter;
        }

        /// <summary>
        /// A cancelled or failed load (IsCancelled is !IsCompleted) returns an empty result rather
        /// than throwing; only a loaded config is converted.
        /// </summary>
        public async Task<IOperationResult<StyleConfigsModel[]>> GetStyleConfigsAsync(int themeId, int narrativeId, CancellationToken token)
        {
            var configResult  = await _configLoader.GetConfigAsync<NarrativeConfig>(
                _pathResolver.ResolveNarrativeConfigPath(themeId, narrativeId),
                token);

            if (configResult.IsCancelled)
                return new OperationResult<StyleConfigsModel[]>();

            // The array has one model per config step, in the same order, so index 0 is the first
            // step shown.
            return new OperationResult<StyleConfigsModel[]>(
                ConvertToStyleConfigModels(configResult.Result)
            );
        }

        private StyleConfigsModel[] ConvertToStyleConfigModels(NarrativeConfig dto)
        {
            // A config with three steps yields three models. The first element of steps becomes
            // the first element of the result.
            return dto.steps.SelectArray(_styleUiConverter.ConvertToConfigsModel);
        }
    }

    /// <summary>
    /// Target shape for the deserialized config. Only the steps array is read from it.
    /// </summary>
    internal class NarrativeConfig
    {
        /// <summary>
        /// Each element describes the styling for one narrative step.
        /// </summary>
        public StyleConfigsDto[] steps;
    }
}
