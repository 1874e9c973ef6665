/*
 * Module and skin info provider for the header, exposing the header info model read-only.
 */
using Monosyne;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.Header.Common.Models;

namespace BB.Bingo.RoomBasis.Header.Common;

internal interface IHeaderInfoProvider : IModuleInfoProvider, ISkinInfoProvider {
    HeaderInfoModel InfoModel { get; }
}
