/*
 * Tutorial view that turns clicks on the "collect_btn" button into its own Clicked event. The
 * event starts with an empty delegate, so a click with no subscribers does nothing.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.MapMilestones.Tutorials.Views
{
    internal class MapMilestoneFirstObjectiveView : UiControl, IMapMilestoneFirstObjectiveView
    {
        #region Events

        public event Action Clicked = delegate {  };

        #endregion

        #region ESTR

        public MapMilestoneFirstObjectiveView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            var collectButton = rootNode.FindById<ButtonNode>("collect_btn");
            collectButton.Clicked += () =>
            {
                Clicked();
            };
        }

        #endregion
    }
}
