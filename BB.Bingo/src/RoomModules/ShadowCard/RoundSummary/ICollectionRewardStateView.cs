/*
 * Declares a round-summary state view like the puzzle variant, but its show call also takes a
 * name. It adds an awaitable reveal step on a ColorCorrectionNode and exposes the reveal duration
 * in milliseconds as a float.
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
    internal interface ICollectionRewardStateView : IRoundSummaryStateView, IContentView, IDisposableOwner, IDisposable, IFlyRewardPointsContainer
    {
        float RevealAnimationDurationMs { get; }
        
        Size CollectionRectSize { get; }

        Task ShowCollectionCardAsync(AbstractNode colView, string name);
        
        Task HideCollectionCardAsync();
        
        Task RevealCollectionCardAsync(ColorCorrectionNode colView);
    }
}
