/*
 * Disposable animation that plays one reward against one objective view and is awaited through the
 * returned Task.
 */
using BB.Features.MapMilestones.Views;
using BB.Features.Models.Rewards;
using System;
using System.Threading.Tasks;

namespace BB.Features.MapMilestones.Animators
{
    public interface IObjectiveWidgetAnimation : IDisposable
    {
        Task PlayAsync(RewardModel model, IMapMilestoneObjectiveView view);
    }
}
