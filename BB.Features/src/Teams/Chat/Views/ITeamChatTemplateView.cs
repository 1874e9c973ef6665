using BB.Assets;
using Monosyne.MVC;

namespace BB.Features.Teams.Chat.Views
{
    /// <summary>
    /// A template of a chat table row.
    /// </summary>
    public interface ITeamChatTemplateView : IContentView, IScrollItem
    {
    }
}
