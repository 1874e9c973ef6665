/*
 * Connects the big win popup to the slot flow and also serves as the popup service. RegisterFlow
 * adds BigWinPopupNode to the reels flow, and RegisterProcessors appends BigWinPopupProcessor so
 * that spin results can yield BigWinPopupData. When a popup is requested, the component runs a
 * newly created show command. Only if that command completes with a true result does it run the
 * share command under a spinner overlay.
 */
using System;
using BB.Controllers;
using BB.Slots.Common.Commands;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.BigWinPopup.Data;
using BB.Slots.Common.Flow.Modules.BigWinPopup.Nodes;
using BB.Slots.Common.Flow.Modules.BigWinPopup.Processors;
using BB.Slots.Common.Flow.Modules.BigWinPopup.Services;
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using Core;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Feed.Model;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Flow.Modules.BigWinPopup.Components
{
    internal class BigWinPopupModuleComponent : ModuleComponentBase, IBigWinPopupService
    {
        private readonly IOverlayFactory _overlayFactory;
        private readonly IShareBigWinImageCommand _shareBigWinImageCommand;
        private readonly Func<IShowBigWinPopupCommand> _showBigWinPopupCommandFactory;

        public BigWinPopupModuleComponent(
            IReelsFlowRegistrator flowRegistrator,
            IFlowProcessorsRegistrator processorsRegistrator,
            IOverlayFactory overlayFactory,
            IShareBigWinImageCommand shareBigWinImageCommand,
            Func<IShowBigWinPopupCommand> showBigWinPopupCommandFactory)
            : base(flowRegistrator, processorsRegistrator)
        {
            _overlayFactory = overlayFactory;
            _shareBigWinImageCommand = shareBigWinImageCommand;
            _showBigWinPopupCommandFactory = showBigWinPopupCommandFactory;
        }

        protected override void RegisterFlow()
        {
            // The node's static TaskSource already holds its dependency on GetNewDataNode and its
            // firing predicate, so nothing else needs wiring here.
            RegisterNode<BigWinPopupNode, EmptyNodeResult>(BigWinPopupNode.TaskSource);
        }

        protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
        {
            processorsRegistrator.AppendProcessor<BigWinPopupProcessor>();
        }

        public async Task ShowBigWinAsync(BigWinPopupData data, CancellationToken token)
        {
            await ShowBigWinAsync(data.CoinsWon, data.BigWinType);
        }

        private async Task ShowBigWinAsync(long coinsWon, BigWinType winType)
        {
            // The factory is called on every invocation, so each popup gets its own command
            // instance; the view context and stop token come from the base component.
            OperationResult<bool> result = await _showBigWinPopupCommandFactory().ExecuteAsync(coinsWon, winType, ViewContext, StopToken);
            // Sharing runs only when the command completed and returned true; an incomplete
            // command or a false result ends the call here.
            if (result.IsCompleted && result.Result)
            {
                // The overlay is disposed when the using block ends, including when the share
                // command throws.
                using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
                {
                    await _shareBigWinImageCommand.ExecuteAsync(this, Canvas, coinsWon, winType);
                }
            }
        }
    }
}
