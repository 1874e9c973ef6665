namespace BB.Bingo.RoomModules.XToGo.Common.Models
{
    /// <summary>
    /// The room's XToGo settings: the skin its assets are taken from.
    /// </summary>
    internal class XToGoInfoModel
    {
        public XToGoInfoModel(string skinName)
        {
            SkinName = skinName;
        }

        public string SkinName { get; }
    }
}
