/*
 * Content view whose data is an AvailabilityModel that callers can both set and read back.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.Bff.Common.Models;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Tabs.Info.Views
{
    internal interface IStampView : IContentView, IDisposableOwner
    {
        AvailabilityModel DataModel { get; set; }
    }
}
