using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Pyramid.RoundSummary.Views
{
    /// <summary>
    /// Win panel on the round summary, also acting as a container for flying reward points. Each
    /// tile kind has its own show method, and jackpot tiles are hidden with HideJackpotTileAsync
    /// rather than HideTileAsync.
    /// </summary>
    public interface IPyramidSummaryWinView : IRoundSummaryPartialView, IFlyRewardPointsContainer
    {
        /// <summary>
        /// Устанавливает состояние выигрыша джекпота.
        /// </summary>
        void SetGoldenState();

        /// <summary>
        /// Анимированно показывает контент.
        /// </summary>
        Task ShowAsync();

        /// <summary>
        /// Анимированно скрывает контент.
        /// </summary>
        Task HideAsync();

        /// <summary>
        /// Анимированно показывает вознаграждение.
        /// </summary>
        /// <param name="rewardView">Вознаграждение.</param>
        /// <param name="rewardDescription">Описание вознаграждения.</param>
        Task ShowTileAsync(BB.Assets.IContentView rewardView, string rewardDescription);

        /// <summary>
        /// Анимированно показывает вознаграждение-промо.
        /// </summary>
        /// <param name="rewardView">Вознаграждение.</param>
        Task ShowPromoTileAsync(BB.Assets.IContentView rewardView);

        /// <summary>
        /// Анимированно показывает вознаграждение-джекпот.
        /// </summary>
        /// <param name="rewardDescription">Описание вознаграждения.</param>
        Task ShowJackpotTileAsync(string rewardDescription);

        /// <summary>
        /// Анимированно показывает вознаграждение-джекпот-промо.
        /// </summary>
        /// <param name="rewardDescription">Описание вознаграждения.</param>
        /// <param name="promoView">Представление промо.</param>
        Task ShowJackpotPromoTileAsync(string rewardDescription, BB.Assets.IContentView promoView);

        /// <summary>
        /// Анимированно скрывает вознаграждение.
        /// </summary>
        Task HideTileAsync();

        /// <summary>
        /// Анимированно скрывает вознаграждение-джекпот.
        /// </summary>
        Task HideJackpotTileAsync();
    }
}
