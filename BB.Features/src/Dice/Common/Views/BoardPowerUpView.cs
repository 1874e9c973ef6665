/*
 * Power-up board view whose look is switched by naming a state on the powerups component holder
 * found at construction.
 */
using BB.Assets;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt.Utils;

namespace BB.Features.Dice.Common.Views
{
    internal class BoardPowerUpView : UiControl, IBoardPowerUpView
    {
        private readonly IControlComponentHolder _typeStates;

        public BoardPowerUpView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            :base(rootNode, contentManager)
        {
            _typeStates = rootNode.FindById<IControlComponentHolder>("powerups");
        }

        /// <summary>
        /// powerUpType is passed unchanged as a state name, so it has to match a state defined on
        /// the powerups node.
        /// </summary>
        public void SetType(string powerUpType)
        {
            _typeStates.ToState(powerUpType);
        }
    }
}
