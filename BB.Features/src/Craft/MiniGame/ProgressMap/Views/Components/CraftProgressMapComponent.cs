/*
 * Manages the progress map's content: milestone views added to a placeholder node and an optional
 * progress bar. Views added through AddMilestones are tracked so that ClearMilestones can remove
 * exactly those, and SetProgress does nothing when the layout has no bar.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Craft.Common.Models;
using BB.MonosyneExt;
using BB.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Craft.MiniGame.ProgressMap.Views.Components
{
    internal class CraftProgressMapComponent : ICraftProgressMapComponent
    {
        private readonly bool _useProgressBar;
        private readonly ProgressBarNode _progressBar;
        private readonly ContainerNode _progressItemsHolder;
        private readonly List<ICraftProgressMapView> _milestonesViews = new List<ICraftProgressMapView>();

        /// <summary>
        /// The "progress" bar is optional, since FindById may yield null and that turns off
        /// SetProgress; the "progress_ph" holder is required and verified.
        /// </summary>
        public CraftProgressMapComponent(AbstractNode rootMapNode)
        {
            _progressBar = rootMapNode.FindById<ProgressBarNode>("progress");
            _useProgressBar = _progressBar != null;
            _progressItemsHolder = rootMapNode.FindByIdAndVerify<ContainerNode>("progress_ph");
        }

        public void AddMilestones(IReadOnlyCollection<CraftMapRoundModel> roundModels,
            IReadOnlyCollection<ICraftProgressMapView> craftMapProgressViews)
        {
            craftMapProgressViews.ForEach(v => _progressItemsHolder.AddChild(v));
            _milestonesViews.AddRange(craftMapProgressViews);
        }

        public void ClearMilestones()
        {
            // Removes only the views this component added, then forgets them so a later
            // AddMilestones starts from empty.
            _milestonesViews.ForEach(v => _progressItemsHolder.RemoveChild(v));
            _milestonesViews.Clear();
        }

        public void SetProgress(int value, int max, int min = 0)
        {
            if (!_useProgressBar)
            {
                return;
            }

            // SetValues takes min, value and max in that order, while this method's parameters
            // come as value, max, min.
            _progressBar.Numeric.SetValues(min, value, max);
        }
    }
}
