/*
 * Particle view that returns its fireworks as an interval action for the caller to run.
 */
using BB.Assets;
using Monosyne.Actions.Interval;

namespace BB.Features.Store.Extensions.Freebies.CollectRewards.Views
{
    internal interface IFreebiesRewardBoxParticlesView : IContentView
    {
        AbstractIntervalAction GetPlayFireworksAction();
    }
}
