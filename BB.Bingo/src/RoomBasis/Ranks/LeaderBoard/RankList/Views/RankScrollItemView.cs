/*
 * Hosts one rank item view inside a container node for the table, exposes that node as its only
 * component, and reports the hosted view's size as the cell size.
 */
using BB.Assets;
using System.Collections.Generic;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Components;
using Monosyne.MVC;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankList.Views
{
    internal class RankScrollItemView : IScrollItem
    {
        public IReadOnlyList<GameComponent> Views => _views;
        public Size ItemSize { get; private set; }

        private readonly GameComponent[] _views;
        private readonly ContainerNode _node;

        public RankScrollItemView(Game game)
        {
            _node = new ContainerNode(game);
            _views = new GameComponent[] { _node };
        }

        /// <summary>
        /// Tag 22 switches the hosted view's description to SetAnimated; any other tag leaves the
        /// description as it is.
        /// </summary>
        public void SetViewData(IRankItemView view, int tag)
        {
            SetView(view);
            if (tag == 22)
            {
                view.SetDescriptionType(RankDescriptionType.SetAnimated);
            }
        }

        /// <summary>
        /// Children are removed before the node is disposed, so the hosted rank view is no longer
        /// attached at that point.
        /// </summary>
        public void Dispose()
        {
            _node.RemoveAllChildren();
            if (_node.Parent != null)
            {
                _node.RemoveFromParent();
            }

            _node.Dispose();
        }

        private void SetView(IRankItemView view)
        {
            // A rank view can sit in only one cell, so it is pulled from any previous parent
            // before being added. A null view leaves the cell empty and keeps ItemSize at its last
            // value.
            _node.RemoveAllChildren();

            if (view != null)
            {
                if (view.HasParent())
                {
                    view.RemoveFromParent();
                }

                _node.AddChild(view.Content);
                ItemSize = view.Content.BoundingRect.Size();
            }
        }
    }
}
