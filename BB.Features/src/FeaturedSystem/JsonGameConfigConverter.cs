/*
 * Deserializes game configs from JSON with Json.NET in two modes: Deserialize logs the raw data as
 * an error and rethrows, while TryDeserialize logs a warning and returns false.
 */
namespace BB.Features.FeaturedSystem
{
    using System;
    using BB.Features.FeaturedSystem.Dto;
    using Newtonsoft.Json;
    using XLog;

    internal class JsonGameConfigConverter : IGameConfigConverter
    {
        private static readonly Logger Log = FeaturedSystemFeature.GetLogger(nameof(JsonGameConfigConverter));

        public TGameConfig Deserialize<TGameConfig>(string data) where TGameConfig : GameConfigBase
        {
            try
            {
                return JsonConvert.DeserializeObject<TGameConfig>(data);
            }
            catch (Exception)
            {
                Log.Error("Error deserializing FS game config: " + data);
                // A bare throw keeps the original stack trace.
                throw;
            }
        }

        public bool TryDeserialize<TGameConfig>(string data, out TGameConfig gameConfig) where TGameConfig : GameConfigBase
        {
            // Set first so the out value is null on any failure; a JSON null succeeds with a null
            // config.
            gameConfig = null;
            try
            {
                gameConfig = JsonConvert.DeserializeObject<TGameConfig>(data);
                return true;
            }
            catch (Exception)
            {
                Log.Warn($"Error deserializing FS game config[{typeof(TGameConfig)}]: {data}");
                return false;
            }
        }
    }
}
