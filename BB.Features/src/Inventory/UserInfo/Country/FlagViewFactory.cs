/*
 * Creates the scene node for a flag id, falling back to the default flag scene when the requested
 * one cannot be created.
 */
using BB.Logging;
using Monosyne.Scene.V3;
using XLog;
using ContentSystem.Scenes;

namespace BB.Features.Inventory.UserInfo.Country
{
    public class FlagViewFactory : IFlagViewFactory
    {
        private static readonly Logger Log = LogManager.Default.GetLogger($"{nameof(FlagViewFactory)}");
        
        private readonly SceneFactory _sceneFactory;
        private readonly IFlagPathResolver _flagPathResolver;

        public FlagViewFactory(SceneFactory sceneFactory, IFlagPathResolver flagPathResolver)
        {
            _sceneFactory = sceneFactory;
            _flagPathResolver = flagPathResolver;
        }

        public ContainerNode Create(string flagId)
        {
            var path = ResolveFlagPath(flagId);

            // A failed TryCreateAndInitialize is logged with the flag id, then the "default" flag
            // path is used; that second attempt goes through CreateAndInitialize without a Try
            // check.
            if (_sceneFactory.TryCreateAndInitialize(path, out ContainerNode flagNode))
            {
                return flagNode;
            }
            
            Log.Error(LogCategory.UiEngine, $"Failed to create flag [{flagId}]");

            path = ResolveFlagPath("default");

            return _sceneFactory.CreateAndInitialize<ContainerNode>(path);
        }

        private string ResolveFlagPath(string flagId)
        {
            return _flagPathResolver.GetFlagPath(flagId);
        }
    }
}
