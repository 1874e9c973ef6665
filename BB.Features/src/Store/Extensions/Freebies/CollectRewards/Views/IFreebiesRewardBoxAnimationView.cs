/*
 * Reward box view that hands out Monosyne interval actions for each stage of its animation, with
 * VIP variants for opening and hiding. The caller sequences these actions and can read the fly
 * duration. The reward's own view and extra particle views are inserted into it, and it exposes a
 * firework particles view.
 */
using BB.Assets;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Features.Store.Extensions.Freebies.CollectRewards.Views
{
    internal interface IFreebiesRewardBoxAnimationView : IContentView
    {
        IFreebiesRewardBoxParticlesView Firework { get; }

        AbstractIntervalAction GetFlyBoxAction();
        AbstractIntervalAction GetOpenBoxAction();
        AbstractIntervalAction GetOpenVipBoxAction();
        AbstractIntervalAction GetZoomBoxAction();
        AbstractIntervalAction GetHideBoxAction();
        AbstractIntervalAction GetHideVipBoxAction();

        float GetFlyAnimationDuration();

        void SetRewardBoxView(IContentView contentView);
        void AddParticles(IFreebiesRewardBoxParticlesView particles);
    }
}
