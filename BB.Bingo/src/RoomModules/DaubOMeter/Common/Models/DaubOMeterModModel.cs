namespace BB.Bingo.RoomModules.DaubOMeter.Common.Models
{
    /// <summary>
    /// The meter's skin as the city modules turn it on: the skin name taken from its gfx, and
    /// whether the meter runs hidden.
    /// </summary>
    public class DaubOMeterModModel
    {
        public DaubOMeterModModel(string modName, bool isHiddenMode)
        {
            ModName = modName;
            IsHiddenMode = isHiddenMode;
        }

        public string ModName { get; }
        public bool IsHiddenMode { get; }
    }
}
