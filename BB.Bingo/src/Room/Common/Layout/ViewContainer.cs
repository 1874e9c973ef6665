/*
 * Holds at most one view in a placeholder node, using a given null view as the empty state so View
 * is never null. SetView adds the view as a child and RemoveView detaches it again; both throw
 * InvalidOperationException when the container is already full or holds a different view.
 */
using System;
using BB.Assets;
using Monosyne.Scene.V3;

namespace BB.Bingo.Room.Common.Layout
{
    internal sealed class ViewContainer : IDisposable
    {
        private readonly ContainerNode _placeholder;
        private readonly IContentView _nullView;

        public ViewContainer(
            ContainerNode placeholder,
            IContentView nullView)
        {
            _placeholder = placeholder;
            _nullView = nullView;
            View = nullView;
        }

        public IContentView View { get; private set; }

        private bool Empty => View == _nullView;

        public void SetView<TView>(TView view)
            where TView : IContentView
        {
            if (!Empty)
            {
                throw new InvalidOperationException(
                    $"Container is full. [{View.Content.Id}] has already set.");
            }

            View = view;
            _placeholder.AddChild(view);
        }

        public void RemoveView(IContentView view)
        {
            if (View != view)
            {
                throw new InvalidOperationException(
                    $"[{View.Content.Id}] view hasn't been set.");
            }

            Clear();
        }

        /// <summary>
        /// A held view is detached here but not disposed; only the null view is disposed by this
        /// container.
        /// </summary>
        public void Dispose()
        {
            if (!Empty)
                Clear();

            _nullView.Dispose();
        }

        private void Clear()
        {
            _placeholder.RemoveChild(View);
            View = _nullView;
        }
    }
}
