/*
 * Content view for a star progress bar. Callers add element and milestone views, set progress
 * through a write-only property and trigger animations keyed by a progress value. The animation
 * duration for a given progress can be read back.
 */
using BB.Assets;

namespace BB.Features.Stars.Views
{
    public interface IStarsProgressView : IContentView
    {
        /// <summary>
        /// Write-only, so callers must keep their own copy of the current progress.
        /// </summary>
        int Progress { set; }
        int ProgressBarWidth { get; }
        
        void AddProgressElement(IStarsProgressElementView elementView);
        void AddMilestone(IStarMilestoneView milestoneView);
        
        void ShowProgressElementAnimation(int progress);
        void ShowProgressElementParticlesAnimation(int progress);
        void ShowMilestoneParticlesAnimation(int progress, int milestone);
        float GetProgressElementAnimationDuration(int progress);
        
        IStarMilestoneView GetMilestone(int milestone);
        void SetInWorldPosition();
    }
}
