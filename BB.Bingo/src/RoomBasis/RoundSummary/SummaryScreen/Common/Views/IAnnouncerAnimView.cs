/*
 * Announcer animation that wraps another content view and exposes its show, static and hide phases
 * as awaitable tasks.
 */
using System.Threading.Tasks;
using ContentSystem.Scenes;
using BB.Assets;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views
{
    internal interface IAnnouncerAnimView : IContentView
    {
        void Wrap(IContentView view);
        Task ShowAnimationAsync();
        Task StaticAnimationAsync();
        Task HideAnimationAsync();
    }
}
