/*
 * Switches a milestone item's visual state by type and opened flag, building state names such as
 * "type_3" or "type_3_opened" and applying them with ToStateSafe.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget.Milestone
{
    internal class MilestoneItemView : UiControl, IMilestoneItemView
    {
        private readonly IControlComponentHolder _milestoneTypeStates;
        
        public MilestoneItemView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _milestoneTypeStates = rootNode.FindById<IControlComponentHolder>("milestone");
        }

        public void SetType(int type, bool isOpened)
        {
            var state = isOpened ? $"type_{type}_opened" : $"type_{type}";
            _milestoneTypeStates.ToStateSafe(state);
        }
    }
}
