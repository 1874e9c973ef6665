/*
 * Splits asset and controller creation reports into a dispatcher that callers invoke and a
 * notifier whose two events carry the same arguments to subscribers.
 */
using System;
using BB.Assets;

// ReSharper disable once CheckNamespace
namespace BB.Features.FrameRateMonitoring {
    public interface IFrameRateDropDetectorEventDispatcher {
        void CreatingAsset(string assetPath, IContentView view);
        void CreatingController(string controllerName);
    }

    public interface IFrameRateDropDetectorEventNotifier {
        event Action<string, IContentView> AssetCreation;
        event Action<string> ControllerCreation;
    }
}
