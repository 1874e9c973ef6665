/*
 * Declares a pantry pass benefit tooltip and content view that takes its cooldown as a DateTime
 * point rather than a TimeSpan.
 */
using System;
using BB.Features.Chef.Common;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.Main.Navigation
{
    internal interface IPantryPassBenefitTooltip : IChefTooltipView, IContentView, IDisposableOwner
    {
        void SetCooldownTimer(DateTime cooldownTime);
    }
}
