/*
 * Holds one mode's card discount settings as converted from the server. It records whether the
 * mode boost is active, the widget status and percent, the tooltip text and how long it shows, and
 * the bundle discount models, which line up with the mode's bundles by index.
 */
using System;
using BB.Utils;

namespace BB.Bingo.RoomModules.CardDiscount.Common.Models
{
    internal class ModeBadgeSettingsModel
    {
        public readonly bool ModeBoostActive;
        public readonly BffWidgetStatus BffWidgetStatus;
        public readonly string ModeWidgetPercent; 
        public readonly string Tooltip; 
        public readonly TimeSpan TooltipDuration;
        public readonly CardDiscountBundleModel[] BundleDiscountModels; 
        // CardModeDiscountProvider offers a mode's discount while its BFF widget is activated.
        public bool BffWidgetAvailable => BffWidgetStatus == BffWidgetStatus.Activated;

        public ModeBadgeSettingsModel(
            bool modeBoostActive, 
            BffWidgetStatus bffWidgetStatus, 
            string modeWidgetPercent, 
            string tooltip, 
            TimeSpan tooltipDuration, 
            CardDiscountBundleModel[] bundleDiscountModels)
        {
            ModeBoostActive = modeBoostActive;
            BffWidgetStatus = bffWidgetStatus;
            ModeWidgetPercent = modeWidgetPercent;
            Tooltip = tooltip;
            TooltipDuration = tooltipDuration;
            BundleDiscountModels = bundleDiscountModels;
        }
        
        /// <summary>
        /// Both parts are needed: a tooltip duration of 0 seconds from the server hides the tooltip
        /// even when text is present.
        /// </summary>
        public bool TooltipAvailable => !Tooltip.IsNullOrEmpty() && TooltipDuration != TimeSpan.Zero;
    }
}
