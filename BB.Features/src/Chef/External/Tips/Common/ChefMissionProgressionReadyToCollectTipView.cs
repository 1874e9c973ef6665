/*
 * Shows a mission tip that animates from the previous bingo count up to the total and then
 * switches to a maxed state. Configure stores the model and draws the starting progress.
 * GetShowAction reads the stored model, so Configure must run before the tip is shown.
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
    internal class ChefMissionProgressionReadyToCollectTipView : ChefTipView, IChefMissionProgressionReadyToCollectTipView
    {
        private readonly IChefMissionProgressComponent _progressComponent;
        private readonly IControlComponentHolder _readyToCollectStates;

        private ChefMissionProgressionReadyToCollectExternalTipModel _tipModel;

        public ChefMissionProgressionReadyToCollectTipView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            Func<ContainerNode, IChefMissionProgressComponent> progressComponentFactory)
            : base(rootNode, contentManager)
        {
            _progressComponent = progressComponentFactory(rootNode);
            _readyToCollectStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tips_states");
        }

        public void Configure(ChefMissionProgressionReadyToCollectExternalTipModel model)
        {
            _tipModel = model;
            Setup(_tipModel);

            _progressComponent.SetupProgress(_tipModel.PreviousBingoCount, _tipModel.TotalBingoCount);
        }
        
        /// <summary>
        /// The three steps run in order: the base show animation, then the progress from
        /// PreviousBingoCount to TotalBingoCount (which is also the maximum), and finally
        /// "show_maxed".
        /// </summary>
        protected override AbstractAction GetShowAction()
        {
            return new Sequence(
                base.GetShowAction(),
                _progressComponent.GetProgressAnimationAction(_tipModel.PreviousBingoCount, _tipModel.TotalBingoCount, _tipModel.TotalBingoCount),
                GetFinalStateAction()
            );
        }

        private AbstractAction GetFinalStateAction()
        {
            return _readyToCollectStates.ChangeStateAndWait("show_maxed");
        }
    }
}
