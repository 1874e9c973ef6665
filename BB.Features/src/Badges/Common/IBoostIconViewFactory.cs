/*
 * Creates boost icon views, one method per boost, covering the same ten boosts as the icon path
 * resolver.
 */
using BB.Features.Badges.Views;

namespace BB.Features.Badges.Common
{
    public interface IBoostIconViewFactory
    {
        IBoostIconView CreateDoubleXp();

        IBoostIconView CreateDaubAlert();
        
        IBoostIconView CreateElite();
        
        IBoostIconView CreateHammerMoreSuperSymbols();

        IBoostIconView CreateThanksgivingBoost();

        IBoostIconView CreateWomenSoccerBoost();

        IBoostIconView CreateBeeBoost();
        
        IBoostIconView CreateDoubleDiceBoost();

        IBoostIconView CreateCardDiscountBoost();

        IBoostIconView CreateBalloonsBoost();
    }
}
