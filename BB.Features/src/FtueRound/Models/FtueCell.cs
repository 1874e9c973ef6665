/*
 * One card cell with a fixed number, positions, pattern type flags and owning card. It also has a
 * modifier and a state that moves through ready, daubed and in-pattern, and the ready and daub
 * steps raise events that the card listens to.
 */
using System;
using BB.Utils;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;

namespace BB.Features.FtueRound.Models
{
    public class FtueCell
    {
        /// <summary>
        /// Both events start with empty handlers, so raising them never needs a null check.
        /// </summary>
        public event Action<FtueCell> ReadyForDaub = a => { };
        public event Action<FtueCell> Daubed = a => { };

        public readonly int Number;
        public readonly int LinearIndex;
        public readonly Index MatrixIndex;
        public readonly FtueCellType Type;
        public readonly FtueCard Card;

        public FtueCell(int number, int linearIndex, Index matrixIndex, FtueCellType type, FtueCellModifiers modifier,
            FtueCard card)
        {
            Number = number;
            LinearIndex = linearIndex;
            MatrixIndex = matrixIndex;
            Type = type;
            Modifier = modifier;
            Card = card;
        }

        public FtueCellModifiers Modifier { get; private set; }
        public FtueCellState State { get; private set; }

        public bool IsInstantWin => Modifier == FtueCellModifiers.InstantWin;
        public bool IsDaubed => State.In(FtueCellState.Daubed, FtueCellState.InPattern);

        public void MarkReadyForDaub()
        {
            // State is set before the event is raised, so handlers such as the pattern check see
            // this cell's new state.
            State = FtueCellState.ReadyForDaub;
            ReadyForDaub(this);
        }

        public void Daub()
        {
            State = FtueCellState.Daubed;
            Daubed(this);
        }
        
        public void MarkInPattern()
        {
            // Raises no event, because the pattern check calls this itself after a daub.
            State = FtueCellState.InPattern;
        }

        public bool TryChangeModifier(FtueCellModifiers modifier)
        {
            // A modifier can be applied only once, and only to an undaubed cell that has no
            // modifier yet.
            if (!IsDaubed && Modifier == FtueCellModifiers.None)
            {
                ChangeModifer(modifier);
                return true;
            }

            return false;
        }

        private void ChangeModifer(FtueCellModifiers modifier)
        {
            Modifier = modifier;
        }
    }
}
