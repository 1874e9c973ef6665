/*
 * VIP icon view that supplies show, fly and hide interval actions and the flight duration. It
 * holds a particles view, which is inserted through SetParticlesToPlaceholder.
 */
using BB.Assets;
using Monosyne.Actions.Interval;

namespace BB.Features.Store.Extensions.Freebies.CollectRewards.Views
{
    internal interface IFreebiesVipIconView : IContentView
    {
        IFreebiesVipIconParticlesView ParticlesView { get; }
        
        AbstractIntervalAction GetShowIconAction();
        AbstractIntervalAction GetFlyIconAction();
        AbstractIntervalAction GetHideIconAction();

        float GetFlightAnimationDuration();

        void SetParticlesToPlaceholder(IFreebiesVipIconParticlesView particles);
    }
}
