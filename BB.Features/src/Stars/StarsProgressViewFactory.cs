/*
 * Builds a star progress bar view from StarsProgressInfo. The bar's width is split into equal
 * segments, one per unit of complete progress. Left, center and right elements are laid across
 * those segments, and a milestone marker is placed at each milestone's progress position. Create
 * throws when the info is not available. After layout it sets the current progress and calls
 * SetInWorldPosition.
 */
using System;
using BB.Assets;
using BB.Features.Stars.Models;
using BB.Features.Stars.Views;
using Monosyne;
using PackageAttributes;

namespace BB.Features.Stars
{
    public class StarsProgressViewFactory : IStarsProgressViewFactory
    {
        private readonly IUiFactory _uiFactory;
        
        public StarsProgressViewFactory(IUiFactory uiFactory)
        {
            _uiFactory = uiFactory;
        }

        public IStarsProgressView Create(StarsProgressInfo info)
        {
            if (!info.IsAvailable)
                throw new InvalidOperationException("Stars progress info is not available");

            var starsProgress = _uiFactory.Create<IStarsProgressView>();

            // Integer division drops any remainder, e.g. a width of 300 with CompleteProgress 4
            // gives 75 per segment; a width of 302 also gives 75.
            var width = starsProgress.ProgressBarWidth / info.CompleteProgress;
                
            PopulateProgressElements(starsProgress, width, info.CompleteProgress);
            PopulateMilestones(starsProgress, width, info);

            starsProgress.Progress = info.Progress;
            starsProgress.SetInWorldPosition();

            return starsProgress;
        }

        private void PopulateMilestones(IStarsProgressView view, int width, StarsProgressInfo info)
        {
            var milestonesIndex = 0;

            // Each milestone value is a progress amount used for placement, while milestonesIndex
            // is its 1-based order and is what is compared with UnlockMilestone.
            foreach (var milestone in info.Milestones)
            {
                milestonesIndex++;

                var milestoneView = _uiFactory.Create<IStarMilestoneView>();

                // With width 75, a milestone at progress 2 sits at x 150.
                milestoneView.Content.TransformModel.Position = new Vector2D(milestone * width, 0);

                view.AddMilestone(milestoneView);

                // Completion is judged against progress here, not against the star count used by
                // the header.
                if (info.Progress >= milestone)
                {
                    milestoneView.Type = StarMilestoneType.Complete;
                }
                else if (info.HasUnlockMilestone && milestonesIndex == info.UnlockMilestone)
                {
                    milestoneView.Type = StarMilestoneType.Unlock;
                }
                else
                {
                    milestoneView.Type = StarMilestoneType.Incomplete;
                }
            }
        }

        private void PopulateProgressElements(IStarsProgressView view, int width, int completeProgress)
        {
            CreateProgressElement<IStarsProgressLeftElementView>(view, width, 0);

            var offset = width;

            // Runs completeProgress-2 times, so for completeProgress 4 there is one left, two
            // center and one right element, at offsets 0, 75, 150 and 225 when width is 75.
            for (int i = 0; i < completeProgress-2; i++)
            {
                CreateProgressElement<IStarsProgressCenterElementView>(view, width, offset);
                offset += width;
            }

            CreateProgressElement<IStarsProgressRightElementView>(view, width, offset);
        }

        /// <summary>
        /// Shared by all three element kinds: it creates the view, sets its width and x offset, and
        /// attaches it to the bar.
        /// </summary>
        private void CreateProgressElement<TView>(IStarsProgressView view, int width, int offset) 
            where TView : IStarsProgressElementView
        {
            var progressElementView = _uiFactory.Create<TView>();

            progressElementView.Width = width;
            progressElementView.Content.TransformModel.Position = new Vector2D(offset, 0);

            view.AddProgressElement(progressElementView);
        }
    }
}
