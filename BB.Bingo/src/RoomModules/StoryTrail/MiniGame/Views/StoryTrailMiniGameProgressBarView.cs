/*
 * Holds a path progress bar and a rewards component found in the node tree. SetProgress always
 * uses 0 as the minimum, so the value sits between 0 and maxValue.
 */
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal class StoryTrailMiniGameProgressBarView : UiControl, IStoryTrailMiniGameProgressBarView
    {
        private readonly ProgressBarNode _progress;
        
        /// <summary>
        /// A plain stored flag; nothing here ties it to the node's visibility.
        /// </summary>
        public bool IsVisible { get; set; }
        public IRewardsComponent RewardsComponent { get; }

        public StoryTrailMiniGameProgressBarView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {
            _progress = rootNode.FindByIdAndVerify<ProgressBarNode>("path_progress");
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_states");
        }
        
        public void SetProgress(float value, int maxValue)
        {
            _progress.Numeric.SetValues(0, value, maxValue);
        }
    }
}
