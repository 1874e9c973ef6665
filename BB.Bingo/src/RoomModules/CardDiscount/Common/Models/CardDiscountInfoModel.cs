/*
 * Holds the optional BFF widget model and records whether one was given. The static Empty
 * instance, built with null, is what the converter returns when the DTO or its boost data is
 * missing.
 */
namespace BB.Bingo.RoomModules.CardDiscount.Common.Models
{
    internal class CardDiscountInfoModel
    {
        public static CardDiscountInfoModel Empty = new CardDiscountInfoModel(null);

        public readonly CardDiscountBffWidgetModel BffWidgetModel;
        public readonly bool IsWidgetModelAvailable;
        // CardModeDiscountProvider reads the mode settings straight off the info model.
        public ModeBadgeSettingsModel[] ModeBadgeSettingsModels => BffWidgetModel.ModeBadgeSettingsModels;
        
        public CardDiscountInfoModel(CardDiscountBffWidgetModel bffWidgetModel)
        {
            BffWidgetModel = bffWidgetModel;
            IsWidgetModelAvailable = bffWidgetModel != null;
        }
    }
}
