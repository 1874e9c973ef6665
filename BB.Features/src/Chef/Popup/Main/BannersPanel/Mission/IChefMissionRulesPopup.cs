using BB.Assets;
using Monosyne;

namespace BB.Features.Chef.Popup.Main.BannersPanel.Mission
{
    /// <summary>
    /// The chef mission's rules.
    /// </summary>
    internal interface IChefMissionRulesPopup : IContentViewWithResult<Unit>
    {
    }
}
