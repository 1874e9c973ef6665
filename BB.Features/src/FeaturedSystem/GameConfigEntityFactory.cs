/*
 * Creates config entities by resolving a factory delegate from the container on every call and
 * invoking it with the config name; whether instances are new or shared depends on that
 * registration.
 */
namespace BB.Features.FeaturedSystem
{
    using Ioc;
    using BB.Features.FeaturedSystem.Dto;
    using BB.Features.FeaturedSystem;

    internal class GameConfigEntityFactory : IGameConfigEntityFactory
    {
        private readonly IContainer _container;

        public GameConfigEntityFactory(IContainer container)
        {
            this._container = container;
        }

        public GameConfigEntity<T> Create<T>(string configName) where T : GameConfigBase
        {
            return this._container.Resolve<System.Func<string, GameConfigEntity<T>>>().Invoke(configName);
        }

        public GameConfigEntityList<T> CreateList<T>(string configName) where T : GameConfigBase
        {
            return this._container.Resolve<System.Func<string, GameConfigEntityList<T>>>().Invoke(configName);
        }
    }
}
