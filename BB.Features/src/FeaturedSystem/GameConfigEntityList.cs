/*
 * Keeps many configs of one type under one name, one entry per feature unique id, unlike the
 * single-config entity; it raises no update event.
 */
namespace BB.Features.FeaturedSystem
{
    using System.Collections.Generic;
    using BB.Features.FeaturedSystem.Dto;
    using BB.Features.FeaturedSystem.Features.Model;

    public class GameConfigEntityList<T> : GameConfigEntity
        where T : GameConfigBase
    {
        private readonly IGameConfigConverter _gameConfigConverter;
        private readonly Dictionary<ulong, GameConfigData<T>> _dictionary;

        public GameConfigEntityList(
            string configName,
            IGameConfigConverter gameConfigConverter)
            : base(configName)
        {
            this._gameConfigConverter = gameConfigConverter;
            this._dictionary = new Dictionary<ulong, GameConfigData<T>>();
        }

        public bool IsAvailable => this._dictionary.Count > 0;
        /// <summary>
        /// A live view over the dictionary's values, so it reflects later sets and clears.
        /// </summary>
        public IReadOnlyCollection<GameConfigData<T>> Configs => this._dictionary.Values;

        public override void SetConfigData(FeatureModel feature, string configData)
        {
            var config = this._gameConfigConverter.Deserialize<T>(configData);
            // Deserializing first means a failure leaves the dictionary unchanged; a second config
            // from the same UniqueId replaces the first.
            this._dictionary[feature.UniqueId] = new GameConfigData<T>(config, feature);
        }

        public override void Clear()
        {
            this._dictionary.Clear();
        }
    }
}
