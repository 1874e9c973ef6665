/*
 * Declares a round-summary state view that can also receive flying reward points. It exposes the
 * size of its collection area and awaitable methods that show a supplied node and hide it again.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ShadowCard.RoundSummary
{
    internal interface ICollectionPuzzleRewardStateView : IRoundSummaryStateView, IContentView, IDisposableOwner, IDisposable, IFlyRewardPointsContainer
    {
        Size CollectionRectSize { get; }

        Task ShowCollectionCardAsync(AbstractNode collectionView);
        
        Task HideCollectionCardAsync();
    }
}
