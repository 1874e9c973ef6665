/*
 * User powerup icon view that adds a Clicked event carrying an integer.
 */
namespace BB.Features.Pvp.Duel.Modules.Powerups.Layout
{
    using System;

    internal interface IPvpUserPowerupIconView : IPvpPowerupIconView
    {
        event Action<int> Clicked;
    }
}
