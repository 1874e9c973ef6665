/*
 * Discount tooltip that also counts down, shown under a parent node with its text and expiration
 * time.
 */
using System;
using BB.Assets;
using BB.Features.Utils;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CardDiscount.BffDiscountTooltip.Views
{
    interface IBffDiscountTooltipView : ITooltip, ICountdownView
    {
        void ShowTooltip(ContainerNode parentNode, string tooltipText, DateTime expirationTime);
    }
}
