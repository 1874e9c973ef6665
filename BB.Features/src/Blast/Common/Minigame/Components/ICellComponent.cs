/*
 * One cell of the Blast board. It has an index and a content node, raises Clicked, is set up from
 * a BlastCellDataModel, holds a reward view that can be cut out, and plays opening, revealed
 * opening and shake effects.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Blast.Common.Models;
using Monosyne.Scene.V3;

namespace BB.Features.Blast.Common.Minigame.Components
{
    internal interface ICellComponent
    {
        event Action Clicked;
        
        int Index { get; }
        ContainerNode Content { get; }

        void Setup(BlastCellDataModel data);
        void Reset();
        void SetRewardView(IContentView view);
        IContentView CutRewardView();
        Task OpenAsync(BlastPickOutcomeType outcomeType);
        /// <summary>
        /// Unlike OpenAsync, the revealed opening can be cancelled by token.
        /// </summary>
        Task OpenRevealedAsync(BlastPickOutcomeType outcomeType, System.Threading.CancellationToken cancellationToken);
        void Shake();
        void ShowRevealedItem();
        void ResetOpening();
    }
}
