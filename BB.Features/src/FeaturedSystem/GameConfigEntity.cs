/*
 * Holds game configs delivered by features under a config name. The abstract base lets configs of
 * any type be set from raw text and cleared. The generic entity keeps one deserialized config at a
 * time and raises Updated through the thread environment after each set.
 */
namespace BB.Features.FeaturedSystem
{
    using System;
    using BB.Features.FeaturedSystem.Dto;
    using BB.Features.FeaturedSystem.Features.Model;
    using Monosyne.Threading;

    public abstract class GameConfigEntity
    {
        protected GameConfigEntity(string configName)
        {
            this.ConfigName = configName;
        }

        public string ConfigName { get; }

        public abstract void SetConfigData(FeatureModel feature, string configData);
        public abstract void Clear();
    }

    public class GameConfigEntity<T> : GameConfigEntity
        where T : GameConfigBase
    {
        private readonly IThreadEnvironment _threadEnvironment;
        private readonly IGameConfigConverter _gameConfigConverter;

        public event Action<T> Updated = a => { };

        public GameConfigEntity(
            string configName, 
            IThreadEnvironment threadEnvironment,
            IGameConfigConverter gameConfigConverter) : base(configName)
        {
            _threadEnvironment = threadEnvironment;
            _gameConfigConverter = gameConfigConverter;
        }

        public FeatureModel Feature { get; protected set; }
        public T Config { get; private set; }

        /// <summary>
        /// IsEmpty and IsAvailable are always opposite, both based on whether Config is null.
        /// </summary>
        public bool IsEmpty => null == this.Config;
        public bool IsAvailable => null != this.Config;

        public override void SetConfigData(FeatureModel feature, string configData)
        {
            this.Feature = feature;
            // Feature is assigned before deserializing, so if Deserialize throws, the new feature
            // sits beside the previous config and no event is raised.
            this.Config = this._gameConfigConverter.Deserialize<T>(configData);

            // The handler reads Config when the marshalled call runs, so a Clear or another set in
            // between changes what subscribers receive.
            this._threadEnvironment.MarshalAsync(() => this.Updated(this.Config));
        }

        public override void Clear()
        {
            // Clearing raises no Updated event.
            this.Config = null;
            this.Feature = null;
        }
    }
}
