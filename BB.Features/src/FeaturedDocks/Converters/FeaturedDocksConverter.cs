/*
 * Converts tab DTOs into Tab models and maps server badge and icon codes to enums. Tab features
 * are built through the injected feature factory.
 */
using BB.Features.Common.Extension;
using BB.Features.FeaturedDocks.Dtos;
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedSystem.Features;
using CardInfo = BB.Features.FeaturedDocks.Models.CardInfo;

namespace BB.Features.FeaturedDocks.Converters
{
    internal class FeaturedDocksConverter : IFeaturedDocksConverter
    {
        private readonly IFeatureFactory _featureFactory;

        public FeaturedDocksConverter(IFeatureFactory featureFactory)
        {
            _featureFactory = featureFactory;
        }

        /// <summary>
        /// Copies the tab fields one to one, except two: the icon code goes through ConvertToIcon,
        /// and the feature DTO goes through CreateSafe on the feature factory.
        /// </summary>
        public Tab ConvertToTab(TabDto dto)
        {
            return new Tab
            {
                Id = dto.id,
                Label = dto.label,
                MaxItems = dto.max_items,
                Icon = ConvertToIcon(dto.icon),
                IsLocked = dto.isLocked,
                Feature = _featureFactory.CreateSafe(dto.feature),
                SkinName = dto.skinName,
                Description = dto.description,
                LayoutType = dto.layoutType
            };
        }

        /// <summary>
        /// Only the exact string "NEW" yields BadgeType.New. Anything else, null and lowercase
        /// "new" included, yields None.
        /// </summary>
        public CardInfo.BadgeType ConvertToBadgeType(string badgeType)
        {
            switch (badgeType)
            {
                case @"NEW": return CardInfo.BadgeType.New;
                default: return CardInfo.BadgeType.None;
            }
        }

        /// <summary>
        /// Unknown or null icon codes map to Icon.Default. Note that "mcMoney" maps to HighRollers.
        /// </summary>
        private static Icon ConvertToIcon(string iconId)
        {
            switch (iconId)
            {
                case @"mcEvents": return Icon.Events;
                case @"mcSeasonal": return Icon.Seasonal;
                case @"mcBonus": return Icon.Bonus;
                case @"mcSlots": return Icon.Slots;
                case @"mcMoney": return Icon.HighRollers;
                default: return Icon.Default;
            }
        }
    }
}
