/*
 * Pantry button tooltip that switches between an expiry mode, given a DateTime, and an info mode.
 */
namespace BB.Features.Chef.Popup.Main.Navigation
{
    using System;
    using BB.Assets;
    using BB.Features.Chef.Common;

    internal interface IChefPantryButtonTooltipView : IChefTooltipView
    {
        void ToExpiresInMode(DateTime expireTime);
        void ToInfoMode();
    }
}
