/*
 * Card cell view for the communal symbol mode that reports its position relative to the cells
 * placeholder and whether a shift animation is running.
 */
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.CommunalSymbol.Card.Views
{
    using System.Linq;
    using RoomBasis.BingoCards.Card.Cell;

    internal class CommunalSymbolCardCellView : CardCellView, ICommunalSymbolCardCellView
    {
        private readonly IControlComponentHolder _animationsStates;
        private readonly ContainerNode _cellsPlaceholder;
        
        public CommunalSymbolCardCellView(AbstractButtonNode button,
            IControlComponentHolder textStylesStates,
            IControlComponentHolder animationStates,
            Size dauberSize,
            ContainerNode cellsPlaceholder)
            : base(button, textStylesStates, dauberSize)
        {
            _animationsStates = animationStates;
            _cellsPlaceholder = cellsPlaceholder;
        }
        
        /// <summary>
        /// Converts the cell's world position into the placeholder's local space, replacing the
        /// base class's position.
        /// </summary>
        public override Vector2D Position => _cellsPlaceholder.CalculateWorldToLocal(this.WorldPosition);

        /// <summary>
        /// True when no active animation state has the id "default"; if no states are active at
        /// all, All also returns true.
        /// </summary>
        public bool IsCellShiftAnimationInProgress => _animationsStates.StateMachine.GetActiveStates().All(x => x.Id != "default");
    }
}
