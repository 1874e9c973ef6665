/*
 * Tutorial view that sets its digit state from whether only one card was bought, then plays
 * through an awaitable call.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Validation;

namespace BB.Bingo.RoomModules.FtueTutorial.BuyCardsScreen.Views
{
    public interface IFtueBcsProcessCardsBoughtView : IContentView
    {
        [ContentUsage(IsScriptable = true)]
        void SetDigitState(bool isOnlyOneCardBought);

        Task PlayAsync();
    }
}
