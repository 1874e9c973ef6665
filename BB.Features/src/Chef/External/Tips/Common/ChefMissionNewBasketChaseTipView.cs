/*
 * Shows the tip for a new mission: a progress component built by the injected factory on this
 * tip's root node, the mission number, and a class state picked by tier. All values come from the
 * model in Configure after the base Setup.
 */
using System;
using BB.Features.Chef.External.Tips.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.Tips.Common
{
    internal class ChefMissionNewBasketChaseTipView : ChefTipView, IChefMissionNewBasketChaseTipView
    {
        private readonly IChefMissionProgressComponent _progressComponent;
        private readonly AbstractTextRendererNode _missionNumberText;
        private readonly IControlComponentHolder _classStates;

        public ChefMissionNewBasketChaseTipView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            Func<ContainerNode, IChefMissionProgressComponent> progressComponentFactory)
            : base(rootNode, contentManager)
        {
            _progressComponent = progressComponentFactory(rootNode);
            _missionNumberText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("mission_number");
            _classStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("class_type");
        }

        public void Configure(ChefMissionNewBasketChaseExternalTipModel model)
        {
            Setup(model);
            
            _progressComponent.SetupProgress(model.CurrentBingoCount, model.TotalBingoCount);
            
            _missionNumberText.SetText(model.MissionNumber.ToString());
            // The state name embeds the tier id, so TierId 2 selects "type_2". Each tier id needs
            // a matching state in the content.
            _classStates.ToState($"type_{model.TierId}");
        }
    }
}
