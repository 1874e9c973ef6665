/*
 * Turns deserialized style UI DTOs into models and rejects any protocol version not in the
 * supported list by returning StyleUiModel.Unsupported. ConvertToStyleUiModel checks the version
 * first and then hands the nested config to ConvertToConfigsModel. ConvertToConfigsModel maps each
 * node through the injected config converter. The extension methods get a converter from
 * StyleUiModule.StyleUiConverterFactory on every call.
 */
using BB.Features.StyleUi.Common.Dto;
using BB.Features.StyleUi.Common.Models;
using BB.Features.StyleUi.Composition;
using BB.Features.StyleUi.StyleApplying;
using BB.Utils;

namespace BB.Features.StyleUi
{
    /// <summary>
    /// Converts dto model to content model.
    /// </summary>
    internal class StyleUiConverter : IStyleUiConverter
    {
        /// <summary>
        /// Only version 1 is accepted; for example, a DTO with protocol_version 2 yields
        /// StyleUiModel.Unsupported and its style config is never converted.
        /// </summary>
        private static readonly int[] SupportedProtocolVersions = {1};
        private readonly IStyleConfigConverter _styleConfigConverter;

        public StyleUiConverter(IStyleConfigConverter styleConfigConverter)
        {
            _styleConfigConverter = styleConfigConverter;
        }

        public StyleUiModel ConvertToStyleUiModel(StyleUiDto dto)
        {
            if (!dto.protocol_version.In(SupportedProtocolVersions))
            {
                return StyleUiModel.Unsupported;
            }
            
            return new StyleUiModel(dto.protocol_version, dto.status, ConvertToConfigsModel(dto.style_config));
        }

        public StyleConfigsModel ConvertToConfigsModel(StyleConfigsDto dto)
        {
            var resourcePath = dto.resource_name;
            // A null node list stays null rather than becoming an empty array, because of the
            // null-conditional call.
            var nodes = dto.nodes?.SelectArray(_styleConfigConverter.Convert);
            
            return new StyleConfigsModel(resourcePath, nodes);
        }
    }

    public static class StyleUiExtensions
    {
        public static StyleUiModel ToModel(this StyleUiDto dto)
        {
            return StyleUiModule.StyleUiConverterFactory().ConvertToStyleUiModel(dto);
        }

        public static StyleConfigsModel ToModel(this StyleConfigsDto dto)
        {
            return StyleUiModule.StyleUiConverterFactory().ConvertToConfigsModel(dto);
        }
    }
}
