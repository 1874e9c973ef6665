using BB.Assets;
using Monosyne;

namespace BB.Features.QuestsV2.QuestsScreen.Views.ErrorPopup
{
    /// <summary>
    /// Popup telling that the quests could not be loaded, closed by its close button.
    /// </summary>
    internal interface IQuestsDataLoadingErrorPopup : IContentViewWithResult<Unit>
    {
    }
}
