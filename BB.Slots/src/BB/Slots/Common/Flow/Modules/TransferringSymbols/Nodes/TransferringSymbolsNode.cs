/*
 * Animates symbols moving between reel cells and then rewrites the destination cells. ExecuteAsync
 * runs when TransferringSymbolsData is present. For each cell whose source symbol is known, it
 * creates a view on the "transferring_layer" container and starts TransferAndTransformAsync. All
 * transfers run concurrently. Each transfer moves its view from the source cell to the destination
 * cell, writes the new symbol id there, removes the view, waits one frame and then plays the
 * "land" animation on that cell.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.TransferringSymbols.Data;
using BB.Slots.Common.Flow.Modules.TransferringSymbols.Views;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Reels.Units;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Views;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Threading;

namespace BB.Slots.Common.Flow.Modules.TransferringSymbols.Nodes
{
    internal class TransferringSymbolsNode : IFlowNode<EmptyNodeResult>
    {
        private const string LandAnimName = "land";
        
        #region FlowComponent interaction

        public static readonly IFlowTaskSource<TransferringSymbolsNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<TransferringSymbolsNode, EmptyNodeResult>.WithTask<GetNewDataNode, NewDataResult>(
                (s, a, p, t) => s.ExecuteAsync(a, p, t),
                TransferDataPresentPredicate);

        #endregion

        private readonly ISlotViewsFactory _slotViewsFactory;
        private readonly ISymbolsProvider _symbolsProvider;
        private readonly IMachineSoundModel _soundModel;

        public TransferringSymbolsNode(ISlotViewsFactory slotViewsFactory, ISymbolsProvider symbolsProvider, IMachineSoundModel soundModel)
        {
            _slotViewsFactory = slotViewsFactory;
            _symbolsProvider = symbolsProvider;
            _soundModel = soundModel;
        }

        private async Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, NewDataResult newData, CancellationToken token)
        {
            var transferData = newData.Data.GetFirstOfType<TransferringSymbolsData>();
            var tasks = new List<Task>();
            // Every transfer view is parented to this layer, and positions are converted into its
            // local space.
            var transResultLayer = apparatus.BackGroup.Container.FindById<ContainerNode>("transferring_layer");
            foreach (var reel in transferData.Reels)
            {
                foreach (var cell in reel.Cells)
                {
                    var symbol = _symbolsProvider.Wrapper.FindSymbol(cell.FromSymbolId);
                    // Cells whose FromSymbolId is unknown to the symbols provider are skipped: no
                    // view and no task is created for them.
                    if (symbol != null)
                    {
                        // The asset name is built from the symbol id; symbol 7, for example, gives
                        // "anim_symbol_0_7.object".
                        var animation = _slotViewsFactory.CreateAndInitialize<ITransferringSymbolView>(SlotPackages.Symbols, $"anim_symbol_0_{symbol.Description.SymbolId}.object");
                        transResultLayer.AddChild(animation);
                        // Server cell indices are treated as one-based and shifted to zero-based.
                        // FromCellGroupId 3 with FromRow 1 becomes Point(2, 0).
                        var task = TransferAndTransformAsync(apparatus, transResultLayer, animation, new Point(reel.FromCellGroupId - 1, cell.FromRow - 1), new Point(cell.ToCellGroupId - 1, cell.ToRow - 1), cell.ToSymbolId, token);
                        tasks.Add(task);
                    }
                }
            }

            // The start sound plays once, after all transfers have been started, even when no cell
            // produced a task.
            _soundModel.GetCustomSound("transferring_start_sound").Play();

            await Task.WhenAll(tasks);
            
            return EmptyNodeResult.FromTokenState(token);
        }

        private async Task TransferAndTransformAsync(IApparatus apparatus, ContainerNode container, ITransferringSymbolView symbol, Point start, Point end, int newId,  CancellationToken token)
        {
            var symbolsUnit = apparatus.GetSymbolsUnit();

            // Both positions are world positions from the symbols unit, mapped into the
            // container's local space so the move happens in that layer's coordinates.
            var startPosition = symbolsUnit.GetSymbolPosition(start.X, start.Y);
            var startPositionLocal = container.CalculateWorldToLocal(startPosition);
            var endPosition = symbolsUnit.GetSymbolPosition(end.X, end.Y);
            var endPositionLocal = container.CalculateWorldToLocal(endPosition);

            // The view is placed at the source before the action starts, so the motion begins at
            // the source cell.
            symbol.Content.TransformModel.Position = startPositionLocal;

            await symbol.GetTransferAction(startPositionLocal, endPositionLocal).StartActionAsync(apparatus.Pulse, token);

            // On cancellation the method returns before the destination symbol is written.
            if (token.IsCancellationRequested)
            {
                return;
            }
            
            // The destination is set to a single-cell symbol (Size 1x1), whatever the size of the
            // moving view.
            symbolsUnit.SetSymbol(end.X, end.Y, newId, new Size(1, 1));
            symbol.RemoveFromParent();

            // Waiting one frame lets the symbol change apply before the landing animation is
            // scheduled on that cell.
            await container.Game.NextFrameActionPass;

            if (token.IsCancellationRequested)
            {
                return;
            }
            
            var symbolAnimInfo = new SymbolAnimationInfo(end.X, end.Y, true, false, LandAnimName);
            var animBatch = new ReelsAnimationBatch(new[] {symbolAnimInfo}, false, false);

            // The animation is started through the apparatus scheduler rather than called
            // directly, and the token is passed to both the scheduling and the animation.
            await apparatus.Scheduler.ScheduleTaskFuncAsync(a =>
                a.GetAnimationUnit().StartAnimationAsync(animBatch, token), token);
        }

        private static bool TransferDataPresentPredicate(NewDataResult newData)
        {
            return newData.Data.IsPresent<TransferringSymbolsData>();
        }
    }
}
