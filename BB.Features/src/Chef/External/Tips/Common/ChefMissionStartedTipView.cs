/*
 * Shows the mission-started tip with only the shared setup from the base class.
 */
using BB.Features.Chef.External.Tips.Models;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.Tips.Common
{
    internal class ChefMissionStartedTipView : ChefTipView, IChefMissionStartedTipView
    {
        public ChefMissionStartedTipView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }

        public void Configure(ChefMissionStartedExternalTipModel model)
        {
            Setup(model);
        }
    }
}
