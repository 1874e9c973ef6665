/*
 * Adds cancellation to the presenter base. Each synchronous SetData call takes a fresh token from
 * a CancellationTokenGenerator and passes it to the async SetDataAsync that subclasses implement.
 * Dispose releases the generator before the base clears data and disposes the view.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Utils;
using JetBrains.Annotations;

namespace BB.UI.ModelView
{
    public abstract class DataViewAsyncPresenterBase<TView, TDataModel> : DataViewPresenterBase<TView, TDataModel>
        where TView : IContentView
        where TDataModel : class
    {
        private readonly CancellationTokenGenerator _cancellationTokenGenerator;

        protected DataViewAsyncPresenterBase(TView view)
            : base(view)
        {
            _cancellationTokenGenerator = new CancellationTokenGenerator();
        }

        public override void Dispose()
        {
            _cancellationTokenGenerator.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Because this is async void, the caller returns at the first await and can neither wait
        /// for SetDataAsync nor catch its exceptions. Implementations should therefore check the
        /// token between awaits.
        /// </summary>
        protected sealed override async void SetData(TDataModel currentModel, TDataModel previousModel, int tag)
        {
            var token = _cancellationTokenGenerator.Regenerate();
            await SetDataAsync(currentModel, previousModel, tag, token);
        }

        protected abstract Task SetDataAsync([NotNull] TDataModel currentModel, [CanBeNull] TDataModel previousModel,
            int tag, CancellationToken token);
    }
}
