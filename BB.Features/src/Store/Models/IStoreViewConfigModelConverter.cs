using BB.Features.Store.Communication.Dtos;

namespace BB.Features.Store.Models
{
    public interface IStoreViewConfigModelConverter
    {
        /// <summary>
        /// Convert instance of <see cref="StoreViewConfigDto"/> to <see cref="StoreViewConfigModel"/>
        /// </summary>
        /// <param name="dto">Dto for convert</param>
        /// <returns>Instance of <see cref="StoreViewConfigModel"/></returns>
        StoreViewConfigModel Convert(StoreViewConfigDto dto);
    }
}
