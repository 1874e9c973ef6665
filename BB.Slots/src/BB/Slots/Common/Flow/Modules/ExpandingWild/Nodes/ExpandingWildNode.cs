/*
 * A flow node that runs after GetNewDataNode when the spin data holds both a spin result and
 * expanding wild data. It passes the expanding wild data to the animation service, waits for the
 * animations, and reports a result based on the token's state.
 */
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.ExpandingWild.Data;
using BB.Slots.Common.Flow.Modules.ExpandingWild.Services;
using BB.Slots.Common.Flow.Modules.Spin.Data;
using BB.Slots.Common.Networking;
using BB.Slots.Common.Reels;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;
using System;
using System.Threading;
using System.Threading.Tasks;
using XLog.UnityEngine;

namespace BB.Slots.Common.Flow.Modules.ExpandingWild.Nodes
{
    internal class ExpandingWildNode : IFlowNode<EmptyNodeResult>
    {
        #region -- Fields --

        /// <summary>
        /// ExpandingWildDataPresentPredicate gates the node on GetNewDataNode's result. The lambda
        /// forwards the apparatus, that result and the token.
        /// </summary>
        public static readonly IFlowTaskSource<ExpandingWildNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<ExpandingWildNode, EmptyNodeResult>.WithTask<GetNewDataNode, NewDataResult>(
                (s, a, p, t) => s.ExecuteAsync(a, p, t),
                ExpandingWildDataPresentPredicate
            );

        private readonly IExpandingWildAnimationService _expandingWildAnimationService;

        #endregion


        #region -- Constructors --

        public ExpandingWildNode(IExpandingWildAnimationService expandingWildAnimationService)
        {
            _expandingWildAnimationService = expandingWildAnimationService;
        }

        #endregion


        #region -- Implementation --

        private async Task<EmptyNodeResult> ExecuteAsync(
            IApparatus apparatus,
            NewDataResult newData,
            CancellationToken token
        )
        {
            // The predicate has already checked that ExpandingWildData is present, so the first
            // item of that type is taken.
            ExpandingWildData expandingWildData = newData.Data.GetFirstOfType<ExpandingWildData>();

            await _expandingWildAnimationService.ExpandAsync(apparatus, expandingWildData, token);

            // The result is derived from the token's state after the animations finish, so a
            // cancellation during them shows in the node's result.
            return EmptyNodeResult.FromTokenState(token);
        }

        #endregion


        #region -- Predicates --

        /// <summary>
        /// Both data types must be present. Spin data without a SpinResultData item does not run
        /// the node even if it holds wild reels.
        /// </summary>
        private static bool ExpandingWildDataPresentPredicate(NewDataResult newData)
        {
            return newData.Data.IsPresent<SpinResultData>()
                   && newData.Data.IsPresent<ExpandingWildData>();
        }

        #endregion
    }
}
