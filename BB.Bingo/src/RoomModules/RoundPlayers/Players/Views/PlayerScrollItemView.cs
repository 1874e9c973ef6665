/*
 * Adapts a player view into one item of a scrolling list by hosting it in a single reusable
 * container node. SetView empties the container and moves the given player view into it, taking
 * the view out of any earlier parent without disposing it. It then records the view's size and
 * starts the winner animation when the tag marks a winner. Player views are never disposed here;
 * Dispose empties the container first, so only the container itself is destroyed.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Components;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.RoundPlayers.Players.Views
{
    internal class PlayerScrollItemView : IScrollItem
    {
        [NotNull]
        private readonly GameComponent[] _views;

        [NotNull]
        private readonly ContainerNode _node;

        public PlayerScrollItemView([NotNull] Game game)
        {
            _node = new ContainerNode(game);
            // The list sees only this container, whichever player view is currently attached to
            // it.
            _views = new GameComponent[] { _node };
        }

        public IReadOnlyList<GameComponent> Views => _views;
        public Size ItemSize { get; private set; }
        public void SetView(IPlayerView view, int tag)
        {
            // Clearing container node from prev item data
            _node.RemoveAllChildren(ComponentRemoveMode.WithoutDisposing);

            // A null view leaves the item empty, and ItemSize keeps the size of the previous view.
            if (view == null)
            {
                return;
            }

            // Removing from prev list, e.g winners
            if (view.HasParent())
            {
                view.RemoveFromParent(ComponentRemoveMode.WithoutDisposing);
            }

            _node.AddChild(view.Content);

            // The size is taken after the view is attached, from the bounding rectangle of its
            // content.
            ItemSize = view.Content.BoundingRect.Size();

            if (tag == ItemTags.IsWinner)
            {
                view.ShowWinnerAnimation();
            }
        }

        public void Dispose()
        {
            // Root node must be empty
            _node.RemoveAllChildren(ComponentRemoveMode.WithoutDisposing);
            if (_node.Parent != null)
            {
                _node.RemoveFromParent(ComponentRemoveMode.WithoutDisposing);
            }

            _node.Dispose();
        }
    }
}
