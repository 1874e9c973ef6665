/*
 * Shows a mission tip whose progress is drawn as already complete, with the total bingo count as
 * both the value and the maximum.
 */
using System;
using BB.Features.Chef.External.Tips.Models;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.Tips.Common
{
    internal class ChefMissionReadyToCollectTipView : ChefTipView, IChefMissionReadyToCollectTipView
    {
        private readonly IChefMissionProgressComponent _progressComponent;

        public ChefMissionReadyToCollectTipView(ContainerNode rootNode, IHierarchicContentManager contentManager, Func<ContainerNode, IChefMissionProgressComponent> progressComponentFactory)
            : base(rootNode, contentManager)
        {
            _progressComponent = progressComponentFactory(rootNode);
        }

        public void Configure(ChefMissionReadyToCollectExternalTipModel model)
        {
            Setup(model);
            _progressComponent.SetupProgress(model.TotalBingoCount, model.TotalBingoCount);
        }
    }
}
