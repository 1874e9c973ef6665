/*
 * Immutable header settings: the skin name that selects the header bundle folder, and whether the
 * stars widget is enabled.
 */
namespace BB.Bingo.RoomBasis.Header.Common.Models
{
    internal class HeaderInfoModel
    {
        public readonly string SkinName;

        public readonly bool IsStarsWidgetEnable;

        public HeaderInfoModel(string skinName, bool isStarsWidgetEnable)
        {
            SkinName = skinName;
            IsStarsWidgetEnable = isStarsWidgetEnable;
        }
    }
}
