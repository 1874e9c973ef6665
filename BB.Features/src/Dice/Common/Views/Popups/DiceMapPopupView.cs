/*
 * Shows the mission map as one "goal_N" node per mission, counted from 0. Each node is wrapped as
 * a rewards component and also used as a state holder. Both arrays come from the same lookup, so
 * index i in RewardsComponents and in _missions refers to the same goal.
 */
using BB.Assets;
using BB.Features.Views.Components;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Linq;
using BB.Features.Common.Extension;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.Dice.Common.Views.Popups
{
    internal class DiceMapPopupView : Popup<Unit>, IDiceMapPopupView
    {
        private readonly IControlComponentHolder[] _missions;

        public DiceMapPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            RewardsComponents = _rootNode.FindByIndexFormat<AbstractNode>("goal_{0}", 0)
                .Select(n => n.FindAndWrapWithRewardsComponent("rewards_cont"))
                .ToArray();
            _missions = _rootNode.FindByIndexFormat<IControlComponentHolder>("goal_{0}", 0).ToArray();
            
            HandleCloseButton(rootNode.FindById<AbstractButtonNode>("close_btn"));
        }

        public IRewardsComponent[] RewardsComponents { get; }

        public void SetCurrentMission(int currentMissionIndex)
        {
            // For index 2, goals 0 and 1 become "completed" and goal 2 becomes "current". Later
            // goals are left in whatever state they had.
            for (var missionInd = 0; missionInd < currentMissionIndex; missionInd++)
                _missions[missionInd].ToState("completed");
            
            // The index must be below the number of goals, otherwise the array access throws.
            _missions[currentMissionIndex].ToState("current");
        }
    }
}
