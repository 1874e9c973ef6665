/*
 * Turns a node config DTO into StyleNodeConfigModel, using node_name as the node id and converting
 * the options through the converter keyed to node_type.
 */
namespace BB.Features.StyleUi.StyleApplying
{
    using Common.Dto;
    using Common.Models;

    internal class StyleConfigConverter : IStyleConfigConverter
    {
        private readonly Common.IStylizerOptionsConverterFactory _stylizerOptionsConverterFactory;

        public StyleConfigConverter(Common.IStylizerOptionsConverterFactory stylizerOptionsConverterFactory)
        {
            _stylizerOptionsConverterFactory = stylizerOptionsConverterFactory;
        }

        public StyleNodeConfigModel Convert(StyleNodeConfigDto dto)
        {
            // Stays null when the DTO has no options or no converter exists. StylizerBase then
            // reports InvalidOptions for that config.
            StyleNodeOptionsModelBase model = null;

            if (dto.options != null
                && _stylizerOptionsConverterFactory.TryCreate(dto.node_type, out var converter))
            {
                model = converter.Convert(dto.options);
            }

            return new StyleNodeConfigModel(dto.node_name, dto.node_type, model);
        }
    }
}
