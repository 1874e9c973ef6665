/*
 * A piggy data content view with an async show and a fade-out.
 */
using BB.Features.Piggy.Common.Views;
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.Piggy.BffBadge.Views {
    internal interface IPiggyBffBadgeContentView : IPiggyDataContentView {

        Task ShowAsync();

        void FadeOut();
    }
}
