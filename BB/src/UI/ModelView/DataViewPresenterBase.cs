/*
 * Base for presenters that show one data model in one content view inside a list. The public
 * SetData swaps the stored model, lets the subclass clear the old one, then passes both models to
 * the subclass. Dispose clears the current model and disposes the view.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Components;
using Monosyne.MVC;

namespace BB.UI.ModelView
{
    public abstract class DataViewPresenterBase<TView, TDataModel> : IDataView<TDataModel>
        where TView : IContentView
        where TDataModel : class
    {
        private TDataModel _currentModel;
        protected readonly TView View;

        protected DataViewPresenterBase(TView view)
        {
            View = view;
            Views = new[] {View.Content};
            // Measured once here; later changes to the content bounds do not change ItemSize.
            ItemSize = View.Content.BoundingRect.Size();
        }

        public IReadOnlyList<GameComponent> Views { get; }
        public Size ItemSize { get; }

        public void SetData(TDataModel model, int tag = 0)
        {
            var previousModel = _currentModel;
            _currentModel = model;
            // Clearing runs before the new data is applied and receives the new call's tag, not
            // the tag the old model was set with. A null previous model is skipped.
            ClearDataIfExists(previousModel, tag);
            SetData(_currentModel, previousModel, tag);
        }

        public virtual void Dispose()
        {
            ClearDataIfExists(_currentModel, 0);
            View.Dispose();
        }

        protected abstract void SetData(TDataModel currentModel, TDataModel previousModel, int tag);

        protected virtual void ClearData(TDataModel previousModel, int tag)
        {
        }

        private void ClearDataIfExists(TDataModel previousModel, int tag = 0)
        {
            if (previousModel != null)
                ClearData(previousModel, tag);
        }
    }
}
