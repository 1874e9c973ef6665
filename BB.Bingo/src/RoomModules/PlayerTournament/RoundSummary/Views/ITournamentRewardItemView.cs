/*
 * A reward item view on the summary, configured by chaining With methods for sounds, the source
 * reward with its amount, the tournament reward with its points, and the start position. Three
 * awaitable calls show the item, switch it, and fade out its amount.
 */
using BB.Assets;
using BB.Features.PlayerTournament.Common.ViewBuilding.Views;

using ContentSystem.Scenes;

using Monosyne;
using Monosyne.Scene.V3;

using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.PlayerTournament.RoundSummary.Views
{
    internal interface ITournamentRewardItemView : IContentView, IDisposableOwner
    {
        /// <summary>
        /// The item's container node and its source reward's world position let other code move or
        /// animate the item.
        /// </summary>
        Monosyne.Scene.V3.AbstractNode ItemContainerNode { get; }

        Vector2D SourceRewardWorldPosition { get; }

        ITournamentRewardItemView WithSoundsView(ITournamentSoundsView tournamentSoundsView);

        ITournamentRewardItemView WithSourceReward(IContentView sourceReward, long sourceRewardAmount);

        ITournamentRewardItemView WithTournamentReward(IContentView tournamentRewardIcon, long tournamentPointsAmount);

        ITournamentRewardItemView WithStartWorldPosition(Vector2D startPoint);

        Task ShowAsync();

        Task SwitchAsync();

        Task FadeOutAmountAsync();
    }
}
