/*
 * Background page item for a scrolling list. It reports its root node as its only view and its
 * content bounds as its size, and SetData switches the state holder found under id "page" to the
 * start or regular state.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Bingo.RoomModules.ObstacleTrail.Common.Models;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal class ObstacleTrailBackgroundView : UiControl, IObstacleTrailBackgroundView, IDataView<ObstacleTrailBackgroundSectionViewModel>, IScrollItem
    {
        private readonly IControlComponentHolder _states;
        
        public ObstacleTrailBackgroundView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            Views = new[] {rootNode};
            _states = rootNode.FindById<IControlComponentHolder>("page");
        }

        public IReadOnlyList<GameComponent> Views { get; }
        public Size ItemSize => Content.BoundingRect.Size();

        public void SetData(ObstacleTrailBackgroundSectionViewModel model, int tag = 0)
        {
            // The tag argument is ignored, and only IsStart picks the state.
            _states.ToState(model.IsStart ? "start" : "regular");
        }
    }
}
