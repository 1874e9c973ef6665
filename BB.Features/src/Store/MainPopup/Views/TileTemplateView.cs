/*
 * Reusable cell that hosts one tile view inside its content container. Setting view data detaches
 * the current tile, detaches the new tile from any other parent with KeepAlive, and then adds it.
 * A tile view therefore moves between cells instead of being recreated. Disposal detaches the
 * hosted tile without disposing it. ItemSize comes from the hosted tile's overridden size, or is
 * empty when no tile is hosted.
 */
using BB.Assets;
using BB.UI.ModelView;
using BB.Features.Infra;
using BB.Features.Store.Tabs.Basis.Tiles;
using Monosyne;
using Monosyne.Components;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using System.Collections.Generic;

namespace BB.Features.Store.MainPopup.Views
{
    internal class TileTemplateView
        : ContentViewBase,
        ITileTemplateView
    {
        private readonly ContainerNode _content;
        private ITileView _tileView;

        public TileTemplateView(Game game)
        {
            _content = new ContainerNode(game, 0);
            Views = new AbstractNode[] { _content };
        }

        public override ContainerNode Content => _content;
        public IReadOnlyList<GameComponent> Views { get; }
        public Size ItemSize => ((IContentViewWithOverriddenSize)_tileView)?.Size ?? Size.Empty;

        public void SetData(ItemData<ViewModelBase> model, int tag = 0)
        {
        }

        public void SetData(ItemViewData<ViewModelBase, ITileView> model, int tag = 0)
        {
            RemoveView(_tileView);
            if (model.View.HasParent())
            {
                model.View.RemoveFromParent(ComponentRemoveMode.KeepAlive);
            }

            AddView(model.View);
        }

        protected override void OnDispose()
        {
            RemoveView(_tileView);
            base.OnDispose();
        }

        /// <summary>
        /// Records the tile as the hosted one so that the next RemoveView or OnDispose detaches
        /// exactly this view.
        /// </summary>
        private void AddView(ITileView view)
        {
            _tileView = view;
            _content.AddChild(_tileView);
        }

        private void RemoveView(ITileView view)
        {
            // KeepAlive remove mode, matching the detach used in SetData.
            Content.RemoveChild(view, ComponentRemoveMode.KeepAlive);
            _tileView = null;
        }
    }
}
