/*
 * Single-slot holder for a view. SetView must run before View is read, or the getter throws
 * InvalidOperationException. Passing null to SetView empties the slot again.
 */
using System;
using BB.Assets;

namespace BB.Features.Pvp.Duel.Layout {
    internal class PvpDuelViewHolder<TView> : IPvpDuelViewHolder<TView> where TView : class, IContentView {
        private TView _view;

        public TView View {
            get {
                if (_view is null) {
                    throw new InvalidOperationException("View is not initialized. Please call SetView first");
                }

                return _view;
            }
        }

        public void SetView(TView view) {
            _view = view;
        }
    }
}
