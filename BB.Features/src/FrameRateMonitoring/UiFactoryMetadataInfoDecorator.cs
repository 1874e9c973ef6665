/*
 * Wraps a UI factory so that each non-null view it creates is announced to the frame rate event
 * dispatcher together with an asset path. The scene info provider uses these announcements to tag
 * screens. Overloads that take a path pass it on directly. The others look the path up from the
 * view's type through the scene metadata resolver and send nothing when that lookup throws.
 */
using BB.Assets;

namespace BB.Features.FrameRateMonitoring
{
    public class UiFactoryMetadataInfoDecorator : IUiFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly IUiControlSceneMetadataResolver _uiControlSceneMetadataResolver;
        private readonly IFrameRateDropDetectorEventDispatcher _eventDispatcher;

        public UiFactoryMetadataInfoDecorator(
            IUiFactory uiFactory,
            IUiControlSceneMetadataResolver uiControlSceneMetadataResolver,
            IFrameRateDropDetectorEventDispatcher eventDispatcher)
        {
            _uiFactory = uiFactory;
            _uiControlSceneMetadataResolver = uiControlSceneMetadataResolver;
            _eventDispatcher = eventDispatcher;
        }

        public TView Create<TView>(bool initialize = true) where TView : IContentView
        {
            var view = _uiFactory.Create<TView>(initialize);
            ReportCreation(view);
            return view;
        }

        public TView Create<TView>(string path, bool initialize = true) where TView : IContentView
        {
            var view = _uiFactory.Create<TView>(path, initialize);
            ReportCreation(view, path);
            return view;
        }

        public bool TryCreate<TView>(out TView view, bool initialize = true) where TView : IContentView
        {
            // The view is reported whenever the out view is non-null, regardless of the returned
            // bool.
            var result = _uiFactory.TryCreate(out view, initialize);
            ReportCreation(view);
            return result;
        }

        public bool TryCreate<TView>(string path, out TView view, bool initialize = true) where TView : IContentView
        {
            var result = _uiFactory.TryCreate(path, out view, initialize);
            ReportCreation(view, path);
            return result;
        }

        private void ReportCreation(IContentView view)
        {
            if (view == null)
                return;
            string assetPath;
            // Any exception from the metadata lookup is swallowed and the creation goes
            // unreported, so a view type without metadata does not break view creation.
            try
            {
                assetPath = _uiControlSceneMetadataResolver.Resolve(view.GetType()).Path;
            }
            catch
            {
                return;
            }

            ReportCreation(view, assetPath);
        }

        private void ReportCreation(IContentView view, string path)
        {
            if (view == null)
                return;
            _eventDispatcher.CreatingAsset(path, view);
        }
    }
}
