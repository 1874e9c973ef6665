/*
 * Winner notification view set up from its view model, with an avatar placeholder node and
 * cancellable async show and hide.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.BigWinJackpot.Common.Models;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.BigWinJackpot.Indicator.Views
{
    interface IBigWinJackpotNotificationView : IContentView
    {
        ContainerNode AvatarPlaceholder { get; }
        void SetupView(BigWinJackpotNotificationViewModel viewModel);
        Task ShowAsync(CancellationToken token);
        Task HideAsync(CancellationToken token);
    }
}
