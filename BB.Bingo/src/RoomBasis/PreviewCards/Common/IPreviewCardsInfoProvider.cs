/*
 * Module info provider that also exposes the preview cards info model.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.PreviewCards.Common.Models;

namespace BB.Bingo.RoomBasis.PreviewCards.Common
{
    internal interface IPreviewCardsInfoProvider : IModuleInfoProvider
    {
        PreviewCardsInfoModel InfoModel { get; }
    }
}
