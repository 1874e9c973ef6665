/*
 * Looks up a UiColor by a container id string.
 */
namespace BB.Slots.Common.Ui
{
    public interface IColorDataProvider
    {
        UiColor GetUiColor(string containerId);
    }
}
