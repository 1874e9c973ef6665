/*
 * Describes, as strings, the scene and its control nodes' states below a given root node.
 */
using Monosyne.Scene.V3;

// ReSharper disable once CheckNamespace

namespace BB.Features.FrameRateMonitoring {
    public interface IFrameRateSceneInfoProvider {
        string GetScene(AbstractNode root);
        string GetControlNodesStates(AbstractNode root);
    }
}
