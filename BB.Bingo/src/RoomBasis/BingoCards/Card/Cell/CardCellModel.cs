/*
 * Holds the state of one cell and keeps its flags consistent: grace occurrence implies occurrence,
 * clearing occurrence clears grace, and the validity of a daub is fixed when the daub flag is set.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Cell
{
    internal class CardCellModel
    {
        public readonly int CardId;
        public readonly int Number;
        public readonly string RoundId;
        public readonly bool IsHidden;
        public bool IsActive;
        private bool _isGraceOccurred;
        private bool _isOccurred;
        private bool _isDaubed;

        /// <summary>
        /// The mods list is created once and exposed directly, and CardCell adds items to it and
        /// clears it.
        /// </summary>
        public readonly IList<CellModModel> Mods = new List<CellModModel>();

        public CardCellModel(string roundId, int cardId, int index, int number, bool isHidden)
        {
            CardId = cardId;
            Index = index;
            Number = number;
            IsHidden = isHidden;
            RoundId = roundId;
        }

        public int Index { get; set; }

        public bool IsGraceOccurred
        {
            get => _isGraceOccurred;
            set
            {
                _isGraceOccurred = value;
                if (_isGraceOccurred)
                {
                    _isOccurred = true;
                }
            }
        }

        public bool IsOccured
        {
            get => _isOccurred;
            set
            {
                _isOccurred = value;
                if (!_isOccurred)
                {
                    _isGraceOccurred = false;
                }
            }
        }

        /// <summary>
        /// IsValidDaubed is recalculated only here, so it reflects occurrence at daub time: a cell
        /// daubed before its ball occurs stays invalid after IsOccured becomes true, which is the
        /// state IsLazyValidDaubed reports.
        /// </summary>
        public bool IsDaubed
        {
            get => _isDaubed;
            set
            {
                _isDaubed = value;
                IsValidDaubed = _isDaubed && IsOccured;
            }
        }

        public bool IsValidDaubed { get; private set; }
        public bool IsLazyValidDaubed => IsOccured && IsDaubed && !IsValidDaubed;
    }
}
