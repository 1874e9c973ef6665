using BB.UI.Controls;

namespace BB.Features.Bsn.Nfc.Views
{
    /// <summary>
    /// The tooltip of the rally info button.
    /// </summary>
    public interface IRallyInfoTooltip : ITooltip
    {
    }
}
