using System;
using BB.Assets;

namespace BB.Features.FrameRateMonitoring
{
    /// <summary>
    /// Passes each creation reported by the UI factory and controller factory decorators on to the
    /// listeners of the matching event.
    /// </summary>
    public class FrameRateDropDetectorEventDispatcher : IFrameRateDropDetectorEventDispatcher, IFrameRateDropDetectorEventNotifier
    {
        public event Action<string, IContentView> AssetCreation = delegate { };

        public event Action<string> ControllerCreation = delegate { };

        public void CreatingAsset(string assetPath, IContentView view) => AssetCreation(assetPath, view);

        public void CreatingController(string controllerName) => ControllerCreation(controllerName);
    }
}
