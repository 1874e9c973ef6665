/*
 * Card discount module info: the info model, the widget model with its availability flag, and
 * per-mode discounts as an array. UpdateInfoModel takes a card discount DTO, named by its full
 * namespace.
 */
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Models;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.CardDiscount.Common.Models;

namespace BB.Bingo.RoomModules.CardDiscount.Common
{
    interface ICardDiscountInfoProvider : IModuleInfoProvider
    {
        CardDiscountInfoModel InfoModel { get; }
        CardDiscountBffWidgetModel BffWidgetModel { get; }
        ModeDiscountModel[] ModeDiscounts { get; }
        bool IsWidgetModelAvailable { get; }
        void UpdateInfoModel(Features.Communication.Authentication.Dto.RoomModules.CardDiscount.CardDiscountDto cardDiscountDto);
    }
}
