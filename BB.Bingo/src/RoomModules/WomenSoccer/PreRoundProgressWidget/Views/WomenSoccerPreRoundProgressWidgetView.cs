/*
 * Builds one tier view for each tier node, found with the format "tier_{0}" starting at index 1,
 * and exposes them as a read-only list. On dispose, each tier is disposed before the base cleanup
 * runs, which detaches the tiers' button handlers.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.WomenSoccer.PreRoundProgressWidget.Views
{
    internal class WomenSoccerPreRoundProgressWidgetView : UiControl, IWomenSoccerPreRoundProgressWidgetView
    {
        #region Constructors

        public WomenSoccerPreRoundProgressWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            TierComponents = rootNode
                .FindByIndexFormat<AbstractNode>("tier_{0}", 1)
                .SelectArray(t => new WomenSoccerPreRoundTierProgressWidgetView(t));
        }

        #endregion

        #region IWomenSoccerPreRoundProgressWidgetView implementation

        public IReadOnlyList<IWomenSoccerPreRoundTierProgressWidgetView> TierComponents { get; }

        protected override void OnDispose()
        {
            TierComponents.ForEach(x => x.Dispose());

            base.OnDispose();
        }

        #endregion
    }
}
