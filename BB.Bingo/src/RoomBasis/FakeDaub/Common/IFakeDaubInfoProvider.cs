/*
 * Module info provider exposing the fake daub info model as a read-only property.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.FakeDaub.Common.Models;

namespace BB.Bingo.RoomBasis.FakeDaub.Common;

internal interface IFakeDaubInfoProvider : IModuleInfoProvider {
    FakeDaubInfoModel InfoModel { get; }
}
