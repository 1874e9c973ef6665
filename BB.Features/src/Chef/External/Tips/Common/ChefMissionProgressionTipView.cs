/*
 * Shows mission progress in two phases: Configure stores the model, runs the base Setup and puts
 * the progress component at the previous bingo count, and the show action later plays the fill.
 * The progress component comes from a factory that is given the root node, so this view drives it
 * only through SetupProgress and the animation action.
 */
using System;
using BB.Features.Chef.External.Tips.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.Tips.Common
{
    /// <summary>
    /// Tip showing partial progress. It animates from the previous count to the current one, out of
    /// the total.
    /// </summary>
    internal class ChefMissionProgressionTipView : ChefTipView, IChefMissionProgressionTipView
    {
        private readonly IChefMissionProgressComponent _progressComponent;
        private readonly IControlComponentHolder _progressStates;

        /// <summary>
        /// Kept for GetShowAction, so Configure must be called before showing.
        /// </summary>
        private ChefMissionProgressionExternalTipModel _tipModel;

        public ChefMissionProgressionTipView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            Func<ContainerNode, IChefMissionProgressComponent> progressComponentFactory)
            : base(rootNode, contentManager)
        {
            _progressComponent = progressComponentFactory(rootNode);
            _progressStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("progress_states");
        }

        public void Configure(ChefMissionProgressionExternalTipModel model)
        {
            _tipModel = model;
            Setup(_tipModel);

            // The bar starts at the old value and moves only when the show action runs; for
            // example previous 2, current 4 and total 10 starts the bar at 2 of 10, and the show
            // action fills it to 4.
            _progressComponent.SetupProgress(_tipModel.PreviousBingoCount, _tipModel.TotalBingoCount);
        }
        
        /// <summary>
        /// Unlike the ready-to-collect tip, the animation stops at the current count rather than
        /// the total, so the bar can stay partly filled.
        /// </summary>
        protected override AbstractAction GetShowAction()
        {
            return new Sequence(
                base.GetShowAction(),
                _progressComponent.GetProgressAnimationAction(_tipModel.PreviousBingoCount, _tipModel.CurrentBingoCount, _tipModel.TotalBingoCount),
                GetFinalStateAction()
            );
        }

        private AbstractAction GetFinalStateAction()
        {
            // ChangeStateAndWait returns an action, so the switch to "final" happens only when the
            // sequence reaches it, after the fill.
            return _progressStates.ChangeStateAndWait("final");
        }
    }
}
