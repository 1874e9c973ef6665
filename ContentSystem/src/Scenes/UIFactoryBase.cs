/*
 * Builds a UI control from a scene: it loads the scene component as a Resource, asks the resolver
 * for a control of type T from the component and its node's content manager, and makes the control
 * owner of that Resource.
 */
using ContentSystem.Resources;
using Monosyne.Components;
using XLog;

namespace ContentSystem.Scenes
{
    public class UIFactoryBase
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("UIFactoryBase");

        private readonly SceneFactory _sceneFactory;
        private readonly IUiControlResolver _uiControlResolver;


        public UIFactoryBase(SceneFactory sceneFactory, IUiControlResolver uiControlResolver)
        {
            _sceneFactory = sceneFactory;
            _uiControlResolver = uiControlResolver;
        }


        public T Create<T, TGameComponent>(string path, bool initialize = false) where T : IDisposableOwner where TGameComponent : GameComponent
        {
            Log.Trace($"Creating scene '{path}'");

            // CreateResource throws ContentException rather than returning null when loading
            // fails.
            Resource<TGameComponent> resource = _sceneFactory.CreateResource<TGameComponent>(path, initialize);
            if (resource != null)
            {
                T control = _uiControlResolver.Resolve<T>(resource.Value, resource.ContentNode.ContentManager);
                control.AddOwnership(resource);
                return control;
            }

            return default(T);
        }
    }
}
