using BB.Features.StyleUi.StyleApplying.Common.Dto;
using BB.Features.StyleUi.StyleApplying.Common.Models;

namespace BB.Features.StyleUi.StyleApplying.Infra
{
    public interface IStylizerOptionsConverter
    {
        /// <summary>
        /// Converts DTO to <see cref="StyleNodeOptionsModelBase"/>
        /// </summary>
        /// <param name="dto">Dto for converting</param>
        /// <returns><see cref="StyleNodeOptionsModelBase"/> created from <paramref name="dto"/></returns>
        StyleNodeOptionsModelBase Convert(StyleNodeOptionsDto dto);
    }
}
