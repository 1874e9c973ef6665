/*
 * Loads a config by appending ".json" to the name, e.g. "audio" opens "audio.json", reads the
 * whole text and deserializes it with Json.NET into TConfig.
 */
using System.IO;
using Monosyne.Content;
using Newtonsoft.Json;

namespace BB.Assets
{
    public static class ContentManagerExtensions
    {
        public static TConfig LoadConfig<TConfig>(this IContentManager contentManager, string name)
            where TConfig : new()
        {
            using var configStream = contentManager.OpenStream(name + ".json");
            using var reader = new StreamReader(configStream);
            return JsonConvert.DeserializeObject<TConfig>(reader.ReadToEnd());
        }
    }
}
