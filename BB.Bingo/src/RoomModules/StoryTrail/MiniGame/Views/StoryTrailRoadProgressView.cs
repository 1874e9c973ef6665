/*
 * Holds the road progress bar and one placeholder into which quest items, quest characters and a
 * milestone are all added. Only the milestone is kept as a property. SetProgress feeds the bar's
 * numeric model with a fixed minimum of zero.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal class StoryTrailRoadProgressView : UiControl, IStoryTrailRoadProgressView
    {
        private readonly ContainerNode _itemPlaceholder;
        private readonly ProgressBarNode _progress;

        public StoryTrailRoadProgressView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _itemPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("item_ph");
            _progress = rootNode.FindByIdAndVerify<ProgressBarNode>("item_progress");
        }

        public IStoryTrailMilestoneView Milestone { get; private set; }

        /// <summary>
        /// Quest items, quest characters and the milestone all go into the same item placeholder.
        /// </summary>
        public void AddQuestItem(IContentView view)
        {
            _itemPlaceholder.AddChild(view);
        }

        public void AddQuestCharacter(IContentView view)
        {
            _itemPlaceholder.AddChild(view);
        }

        public void AddMilestone(IStoryTrailMilestoneView view)
        {
            _itemPlaceholder.AddChild(view);
            // Stays null until AddMilestone runs. Each later call replaces the reference but keeps
            // earlier views in the placeholder.
            Milestone = view;
        }

        public void SetProgress(int progress, int max)
        {
            // The minimum is always 0, so the bar shows progress against max. For example, 3 with
            // max 5 sets value 3 on a 0..5 range.
            _progress.Numeric.SetValues(0, progress, max);
        }
    }
}
