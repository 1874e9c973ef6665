/*
 * Parameterless factory that returns a collect-rewards animator, and that animator is IDisposable.
 */
namespace BB.Features.MapMilestones.Animators
{
    public interface ICollectObjectiveRewardsAnimatorFactory
    {
        ICollectObjectiveRewardsAnimator Create();
    }
}
