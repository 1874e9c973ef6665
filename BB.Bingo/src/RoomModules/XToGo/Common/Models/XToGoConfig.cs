namespace BB.Bingo.RoomModules.XToGo.Common.Models
{
    /// <summary>
    /// The module's config from its external bundle; Default stands when it can't be read.
    /// </summary>
    internal class XToGoConfig
    {
        public XToGoType XToGoType;

        public static readonly XToGoConfig Default = new XToGoConfig();
    }
}
