/*
 * Turns a container node's options into a container options model, handing any nested style config
 * to the injected converter for conversion.
 */
using System;
using BB.Features.StyleUi.StyleApplying.Common.Dto;
using BB.Features.StyleUi.StyleApplying.Common.Models;
using BB.Features.StyleUi.StyleApplying.Infra;

namespace BB.Features.StyleUi.StyleApplying.Modules.Container
{
    /// <summary>
    /// Converts the nested style_config into a configs model for the child sub-screen.
    /// </summary>
    internal class ContainerStylizerOptionsConverter : IStylizerOptionsConverter
    {
        private readonly IStyleUiConverter _styleUiConverter;

        public ContainerStylizerOptionsConverter(IStyleUiConverter styleUiConverter)
        {
            _styleUiConverter = styleUiConverter;
        }

        public StyleNodeOptionsModelBase Convert(StyleNodeOptionsDto dto)
        {
            // A missing style_config is not an error: the converter is skipped and the model is
            // built with null configs.
            var styleConfigsModel = dto.style_config != null
                ? _styleUiConverter.ConvertToConfigsModel(dto.style_config)
                : null;
            return new StyleContainerNodeOptionsModel(styleConfigsModel);
        }
    }
}
