using BB.Features.StyleUi.StyleApplying.Common.Dto;
using BB.Features.StyleUi.StyleApplying.Common.Models;

namespace BB.Features.StyleUi.StyleApplying
{
    public interface IStyleConfigConverter
    {
        /// <summary>
        /// Converts DTO to <see cref="StyleNodeConfigModel"/>
        /// </summary>
        /// <param name="dto">Dto for converting</param>
        /// <returns><see cref="StyleNodeConfigModel"/> created from <paramref name="dto"/></returns>
        StyleNodeConfigModel Convert(StyleNodeConfigDto dto);
    }
}
