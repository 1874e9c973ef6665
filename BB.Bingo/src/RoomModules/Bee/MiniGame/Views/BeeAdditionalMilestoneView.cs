/*
 * Extends the milestone view with two extra state holders. One places the milestone on the left or
 * right, and the other picks a numbered skin. The skin chosen by SetType also names the state that
 * PlayHit switches to.
 */
using System;
using BB.Bingo.RoomModules.Bee.MiniGame.Common;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Views
{
    internal class BeeAdditionalMilestoneView : BeeMilestoneView, IBeeAdditionalMilestoneView
    {
        private readonly IControlComponentHolder _typeStates;
        private readonly IControlComponentHolder _emplacementStates;

        /// <summary>
        /// Holds the skin state name last set by SetType, and PlayHit builds its hit state from it.
        /// </summary>
        private string _typeName;

        public BeeAdditionalMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _typeStates = rootNode.FindById<IControlComponentHolder>("skin");
            _emplacementStates = rootNode.FindById<IControlComponentHolder>("additional_milestone");
        }

        public void SetEmplacement(BeeAdditionalMilestoneEmplacement emplacement)
        {
            // Only Left and Right are mapped. Any other enum value throws, so adding an
            // emplacement also needs a new case here.
            switch (emplacement)
            {
                case BeeAdditionalMilestoneEmplacement.Left:
                    _emplacementStates.ToState("left");
                    break;
                case BeeAdditionalMilestoneEmplacement.Right:
                    _emplacementStates.ToState("right");
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(emplacement), emplacement, "Not supported BeeAdditionalMilestoneEmplacement");
            }
        }
        
        /// <summary>
        /// Call SetType first: after SetType(2) this switches to "skin2_hit". Without it, the null
        /// name concatenates to just "_hit".
        /// </summary>
        public void PlayHit() => _typeStates.ToState(_typeName + "_hit");

        public void SetType(int type)
        {
            // For example, type 3 gives "skin3". The name is stored so a later PlayHit can reuse
            // it.
            _typeName = $"skin{type}";
            _typeStates.ToState(_typeName);
        }

    }
}
