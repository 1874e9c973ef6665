/*
 * Starts dynamic effects for a scene. One launcher serves the node with id "fx_root", which
 * listens there but can target containers anywhere under the given root. One more launcher serves
 * each node whose id matches the "layer_" pattern, listening on and targeting its own layer. The
 * service keeps no reference to the launchers it creates.
 */
using Monosyne.Scene.V3;
using BB.Assets.Components;
using BB.Assets.Download;
using BB.MonosyneExt;

namespace BB.Assets
{
    public class DynamicEffectsService : IDynamicEffectsService
    {
        private readonly IRemoteResourceLoader _resourceLoader;

        public DynamicEffectsService(IRemoteResourceLoader resourceLoader)
        {
            _resourceLoader = resourceLoader;
        }

        public void ActivateDynamicEffects(ContainerNode rootNode, string effectsPath)
        {
            var defaultEventsNode = rootNode.FindById<ContainerNode>("fx_root");
            if (defaultEventsNode != null)
            {
                ActivateForNode(rootNode, defaultEventsNode, effectsPath);
            }

            // Calling this twice creates a second set of launchers on the same nodes.
            var layerEventsNodes = rootNode.FindByIdPattern<ContainerNode>("layer_");
            foreach (var layerEventsNode in layerEventsNodes)
            {
                ActivateForNode(layerEventsNode, layerEventsNode, effectsPath);
            }
        }

        private void ActivateForNode(ContainerNode rootNode, ContainerNode eventsNode, string effectsPath)
        {
            // Skips a missing node, so a scene without "fx_root" gets only the layer launchers.
            if (eventsNode != null)
            {
                var dynamicEffectsLauncher = new DynamicEffectsLauncher(_resourceLoader, effectsPath);
                dynamicEffectsLauncher.AttachToRoot(rootNode, eventsNode);
            }
        }
    }
}
