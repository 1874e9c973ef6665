/*
 * Runs one loot-info interaction and then completes with Unit.Nothing. In Feature mode it triggers
 * the featured system with the model's feature id. In Tooltip mode it loads a button tooltip from
 * the given path, shows it in the supplied container and waits until it hides; clicking the button
 * hides it and opens the model's URL. The constructor only copies parameters and services, so all
 * work happens in OnStart. Complete runs in a finally block, so the controller finishes after
 * success, cancellation or an exception.
 */
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.LootInformation.Models;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.UI.Controls;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using static BB.MonosyneExt.TypeExtensions;
using System;
using System.Threading.Tasks;
using BB.Environment;

namespace BB.Features.LootInformation
{
    public class LootInfoController : BB.Controllers.ControllerWithResultBase<Monosyne.Unit>
    {
        private readonly IFeaturedTriggeringSystem _featuredSystem;
        private readonly IBrowser _browser;
        private readonly ICreateResourceCommand _createResourceCommand;

        private readonly LootInfoTooltipModel _model;
        private readonly string _lootInfoTooltipPath;
        private readonly ContainerNode _tooltipContainer;

        public LootInfoController(
            Parameters parameters,
            IFeaturedTriggeringSystem featuredSystem,
            IBrowser browser,
            ICreateResourceCommand createResourceCommand)
        {
            _model = parameters.Model;
            _lootInfoTooltipPath = parameters.LootInfoPath;
            _tooltipContainer = parameters.TooltipContainer;
            _featuredSystem = featuredSystem;
            _browser = browser;
            _createResourceCommand = createResourceCommand;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// OnStart returns to its caller at the first await, so the outcome reaches others only
        /// through Complete.
        /// </summary>
        protected override async void OnStart()
        {
            try
            {
                // Any mode other than Feature or Tooltip matches no case, and the controller
                // completes at once.
                switch (_model.Mode)
                {
                    case LootInfoMode.Feature:
                        await _featuredSystem.TriggerAsync(_model.FeatureId, this);
                        break;
                    case LootInfoMode.Tooltip:
                        var lootInfoTooltipResult = await _createResourceCommand
                            .ExecuteAsync<ILootInfoTooltipWithButton>(_lootInfoTooltipPath,
                                DownloadSettings.Default, StopToken);

                        // A cancelled load returns without showing anything; the finally block
                        // still calls Complete.
                        if (lootInfoTooltipResult.IsCancelled)
                        {
                            return;
                        }

                        var lootInfoTooltip = lootInfoTooltipResult.Result;

                        // The module registers this type as externally owned, so this using block
                        // is what disposes the tooltip, after it hides or the wait ends.
                        using (lootInfoTooltip)
                        {
                            lootInfoTooltip.ButtonClicked += OnButtonClick;
                            // The handlers are local functions so they can capture the tooltip and
                            // the completion source and later detach themselves by name.
                            void OnButtonClick()
                            {
                                lootInfoTooltip.Hide();
                                _browser.BrowseUri(_model.Url);
                            }

                            // OnTooltipHidden completes this source; the bool value it carries is
                            // never read.
                            var hideTooltipTask = new TaskCompletionSource<bool>();

                            lootInfoTooltip.TooltipHidden += OnTooltipHidden;
                            void OnTooltipHidden()
                            {
                                // Detaching both handlers leaves the tooltip holding no references
                                // back to this controller.
                                lootInfoTooltip.ButtonClicked -= OnButtonClick;
                                lootInfoTooltip.TooltipHidden -= OnTooltipHidden;

                                // SetResult may succeed only once; unsubscribing just above keeps
                                // a second TooltipHidden from reaching it.
                                hideTooltipTask.SetResult(true);
                            }

                            lootInfoTooltip.Show(_tooltipContainer);

                            // Ends when the tooltip hides or StopToken fires, and in either case
                            // execution leaves the using block, which disposes the tooltip.
                            await hideTooltipTask.Task.WithFastCancellationSafe(StopToken);
                        }

                        break;
                }
            }
            finally
            {
                // Runs on every path, including the early return after a cancelled load.
                Complete(Unit.Nothing);
            }
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Per-instance inputs for the constructor: the model, the tooltip resource path and the
        /// container the tooltip is shown in.
        /// </summary>
        public class Parameters
        {
            public readonly LootInfoTooltipModel Model;
            public readonly string LootInfoPath;
            public readonly ContainerNode TooltipContainer;

            public Parameters(LootInfoTooltipModel model, string lootInfoTooltipPath,
                ContainerNode tooltipContainer)
            {
                Model = model;
                LootInfoPath = lootInfoTooltipPath;
                TooltipContainer = tooltipContainer;
            }
        }
    }
}
