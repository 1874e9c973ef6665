/*
 * Renders one section of the scrollable map. The constructor wraps the given root as the view's
 * only view and finds its "page" state holder once. Each SetData call switches that holder to a
 * state chosen from the model.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Bingo.RoomModules.CatchAndFire.ScrollableMap.Models;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Components;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CatchAndFire.ScrollableMap.Views
{
    internal class CatchAndFireScrollableMapSectionView : UiControl, ICatchAndFireScrollableMapSectionView
    {
        #region Private members

        private readonly IControlComponentHolder _states;

        #endregion

        #region Constructors

        public CatchAndFireScrollableMapSectionView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            Views = new[] {rootNode};
            // Looked up by id once and reused for every SetData call, so each bind only switches
            // the state.
            _states = rootNode.FindById<IControlComponentHolder>("page");
        }

        #endregion

        #region IDataView<CatchAndFireScrollableMapSectionViewModel>

        public IReadOnlyList<GameComponent> Views { get; }

        /// <summary>
        /// Read from the content's bounds on each call rather than cached.
        /// </summary>
        public Size ItemSize => Content.BoundingRect.Size();

        /// <summary>
        /// Only the first section gets the "start" state; all others show "regular".
        /// </summary>
        public void SetData(CatchAndFireScrollableMapSectionViewModel model, int tag = 0)
        {
            _states.ToState(model.IsStart ? "start" : "regular");
        }

        #endregion
    }
}
