/*
 * Particle view for the VIP icon that supplies show and hide interval actions rather than playing
 * them itself.
 */
using BB.Assets;
using Monosyne.Actions.Interval;

namespace BB.Features.Store.Extensions.Freebies.CollectRewards.Views
{
    internal interface IFreebiesVipIconParticlesView : IContentView
    {
        AbstractIntervalAction GetShowParticlesAction();
        AbstractIntervalAction GetHideParticlesAction();
    }
}
