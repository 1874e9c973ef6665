using System.IO;
using System.Text.Json;

namespace 돛
{
    /// <summary>
    /// One layer of the program's settings (default, company, user, context), read from a JSON
    /// file; a later layer overrides the values an earlier one sets.
    /// </summary>
    internal class WelmerioSettings
    {
        internal const string FileName = "settings.json";

        /// <summary>
        /// Privacy mode: card data is not kept on this device. Null where the layer does not set it.
        /// </summary>
        public bool? dvOnly { get; set; }

        /// <summary>
        /// The layer in the file at path; null when there is no such file.
        /// </summary>
        internal static WelmerioSettings Load(string path)
            => File.Exists(path) ? JsonSerializer.Deserialize<WelmerioSettings>(File.ReadAllText(path)) : null;

        /// <summary>
        /// The layer over the base: its set values win, the base fills the rest (either may be null).
        /// </summary>
        internal static WelmerioSettings Merge(WelmerioSettings @base, WelmerioSettings layer)
        {
            if (@base == null) return layer;
            if (layer == null) return @base;
            return new WelmerioSettings { dvOnly = layer.dvOnly ?? @base.dvOnly };
        }
    }
}
