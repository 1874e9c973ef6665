/*
 * Shows the feature rules popup. OnInitialize creates the rules view and fills it with the highest
 * retention milestone. OnStart shows the view with the DefaultNoTapOutside showing behavior and
 * completes with Unit once the popup task ends. The snapshot manager is enabled only while the
 * popup is awaited and is then set back to its earlier state. OnDispose releases the view.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.BlitzyFortune.Common;
using BB.Features.BlitzyFortune.Communication.Model;
using BB.Features.BlitzyFortune.Views;
using BB.UI.ShowingBehavior;
using BB.UI.Snapshots;
using BB.Utils;
using Core;
using Core.Utils;

namespace BB.Features.BlitzyFortune.Controllers
{
    internal class BlitzyFortuneTutorialController : ControllerWithResultBase<Monosyne.Unit>
    {
        private readonly OpenBlitzyFortuneModel _openBlitzyFortuneModel;
        private readonly IBlitzyFortuneViewFactory _blitzyFortuneViewFactory;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ISnapshotManager _snapshotManager;

        private IBlitzyFortuneRulesView _blitzyFortuneRulesView;


        public BlitzyFortuneTutorialController(
            IBlitzyFortuneContext blitzyFortuneContext,
            IBlitzyFortuneViewFactory blitzyFortuneViewFactory,
            IOverlayFactory overlayFactory,
            IShowPopupCommand showPopupCommand,
            ISnapshotManager snapshotManager)
        {
            _openBlitzyFortuneModel = blitzyFortuneContext.OpenState;
            _blitzyFortuneViewFactory = blitzyFortuneViewFactory;
            _overlayFactory = overlayFactory;
            _showPopupCommand = showPopupCommand;
            _snapshotManager = snapshotManager;
        }

        protected override void OnInitialize()
        {
            CreateAndInitializeRulesView();
        }

        protected override async void OnStart()
        {
            await ShowFeatureRulesViewAsync();

            Complete(Monosyne.Unit.Nothing);
        }

        /// <summary>
        /// Nothing is subscribed here, so there is nothing to undo on stop.
        /// </summary>
        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
            _blitzyFortuneRulesView.Dispose();
        }

        private void CreateAndInitializeRulesView()
        {
            _blitzyFortuneRulesView = _blitzyFortuneViewFactory.CreateBlitzyFortuneRulesView();

            // Takes the largest milestone as text; for example, milestones 7, 14 and 30 give "30".
            // LINQ Max throws on an empty sequence.
            var maxMilestone = _openBlitzyFortuneModel.RetentionModel.RetentionConfiguration.Milestones.Max();
            _blitzyFortuneRulesView.SetRulesData(maxMilestone.ToString());
        }

        private async Task ShowFeatureRulesViewAsync()
        {
            // The using restores the earlier snapshot state even if the await throws or is
            // cancelled.
            using (MakeSnapshotEnabled())
            {
                await _showPopupCommand.ShowPopupAsync(_blitzyFortuneRulesView, ViewContext, StopToken,
                    ShowingBehaviors.DefaultNoTapOutside);
            }
        }

        private IDisposable MakeSnapshotEnabled()
        {
            // The earlier value is restored on dispose rather than forced to false, so a caller
            // that had it enabled keeps it enabled.
            var oldState = _snapshotManager.IsEnabled;
            _snapshotManager.IsEnabled = true;
            return new Disposable(() => _snapshotManager.IsEnabled = oldState);
        }
    }
}
