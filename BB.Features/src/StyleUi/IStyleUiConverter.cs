using BB.Features.StyleUi.Common.Dto;
using BB.Features.StyleUi.Common.Models;

namespace BB.Features.StyleUi
{
    /// <summary>
    /// Provides convert methods for DTOs
    /// </summary>
    public interface IStyleUiConverter
    {
        /// <summary>
        /// Converts dto to <see cref="StyleUiModel"/>
        /// </summary>
        /// <param name="dto">Dto to convert</param>
        /// <returns>Created <see cref="StyleUiModel"/></returns>
        StyleUiModel ConvertToStyleUiModel(StyleUiDto dto);

        /// <summary>
        /// Converts dto to <see cref="StyleConfigsModel"/>
        /// </summary>
        /// <param name="dto">Dto to convert</param>
        /// <returns>Created <see cref="StyleConfigsModel"/></returns>
        StyleConfigsModel ConvertToConfigsModel(StyleConfigsDto dto);
    }
}
