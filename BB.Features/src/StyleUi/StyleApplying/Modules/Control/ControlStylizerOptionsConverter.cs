/*
 * Builds control options from a DTO by taking only its state field and ignoring the other fields.
 */
namespace BB.Features.StyleUi.StyleApplying.Modules.Control
{
    using Common.Dto;
    using Common.Models;
    using Infra;

    internal class ControlStylizerOptionsConverter : IStylizerOptionsConverter
    {
        public StyleNodeOptionsModelBase Convert(StyleNodeOptionsDto dto)
        {
            return new StyleControlNodeOptionsModel(dto.state);
        }
    }
}
