/*
 * Reward list view holding a collection of row views, which are set through SetListRowViews and
 * read through ListRows, both annotated not null. ShowRewardsAsync returns a task that callers
 * await for the reveal.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Actions;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Commands.ShowRewards.Views
{
    internal interface IRoundSummaryRewardsListView : IContentView
    {
        [NotNull]
        IReadOnlyCollection<IRoundSummaryRewardsListRowView> ListRows { get; }

        void SetListRowViews([NotNull] IReadOnlyCollection<IRoundSummaryRewardsListRowView> listRows);

        [NotNull]
        Task ShowRewardsAsync();
    }
}
