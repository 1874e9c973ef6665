/*
 * Try-pattern conversion of TileDto to TileModel; false means no model was produced.
 */
using BB.Features.Store.Communication.Dtos;

namespace BB.Features.Store.Models
{
    public interface ITileModelConverter
    {
        bool TryConvert(TileDto tileDto, out TileModel tileModel);
    }
}
