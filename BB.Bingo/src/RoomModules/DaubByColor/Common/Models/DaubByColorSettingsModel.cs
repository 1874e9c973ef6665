namespace BB.Bingo.RoomModules.DaubByColor.Common.Models
{
    /// <summary>
    /// Whether the side bar is shown under the rank view rather than as a top rank panel item.
    /// </summary>
    internal class DaubByColorSettingsModel
    {
        public DaubByColorSettingsModel(bool isAdditionalWidget)
        {
            IsAdditionalWidget = isAdditionalWidget;
        }

        public bool IsAdditionalWidget { get; }
    }
}
