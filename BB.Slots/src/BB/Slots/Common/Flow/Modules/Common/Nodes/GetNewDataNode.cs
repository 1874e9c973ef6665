/*
 * Requests spin data once the idle node reports that a spin should start. It wraps the returned
 * processor data in a NewDataResult that later nodes such as FinishPassNode and ExpandingWildNode
 * receive. A null data list marks the result as canceled, both for a failed request and for a
 * canceled one.
 */
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Networking;
using BB.Slots.Common.Reels;
using Core;
using Core.Utils;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Slots.Common.Flow.Modules.Common.Nodes
{
    /// <summary>
    /// Canceled is decided only by Data being null, so Success(null) would also read as canceled.
    /// IsSkipped is always false.
    /// </summary>
    internal class NewDataResult : IFlowNodeResult
    {
        #region -- Fields --

        public static readonly NewDataResult Canceled = new NewDataResult(null);

        public readonly IReadOnlyList<IFlowProcessorData> Data;


        #endregion


        #region -- Interface --

        public bool IsCanceled
        {
            get { return Data == null; }
        }

        public bool IsSkipped => false;

        #endregion


        #region -- Constructors --

        private NewDataResult(IReadOnlyList<IFlowProcessorData> data)
        {
            Data = data;
        }

        #endregion


        #region -- Other methods --

        public static NewDataResult Success(IReadOnlyList<IFlowProcessorData> data)
        {
            return new NewDataResult(data);
        }

        #endregion
    }

    internal class GetNewDataNode : IFlowNode<NewDataResult>
    {
        #region -- Fields --

        /// <summary>
        /// Runs after IdleNode only when SpinStartedPredicate accepts its result, that is, when
        /// StartSpin is true.
        /// </summary>
        public static readonly IFlowTaskSource<GetNewDataNode, NewDataResult> TaskSource =
            FlowTaskSource<GetNewDataNode, NewDataResult>.WithTask<IdleNode, IdleResult>(
                (s, a, p, t) => s.ExecuteAsync(t),
                SpinStartedPredicate
            );

        private readonly ISlotRequestor _slotRequestor;

        #endregion


        #region -- Constructors --

        public GetNewDataNode(ISlotRequestor slotRequestor)
        {
            _slotRequestor = slotRequestor;
        }

        #endregion


        #region -- Implementation --

        private async Task<NewDataResult> ExecuteAsync(CancellationToken token)
        {
            OperationResult<IReadOnlyList<IFlowProcessorData>> response =
                await _slotRequestor.RequestSpinAsync(token);

            // Both checks are needed: a completed response that arrives after cancellation is
            // still discarded as Canceled.
            if (response.IsCompleted && !token.IsCancellationRequested)
            {
                return NewDataResult.Success(response.Result);
            }

            return NewDataResult.Canceled;
        }

        #endregion


        #region -- Predicates --

        private static bool SpinStartedPredicate(IdleResult idleResult)
        {
            return idleResult.StartSpin;
        }

        #endregion
    }
}
