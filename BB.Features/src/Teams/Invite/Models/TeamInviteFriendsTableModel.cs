/*
 * Table model that maps grid cells onto a window of invite-friend items held in memory. When a
 * cell outside that window is asked for, it raises an event so more data can be loaded and handed
 * back through SetData.
 */
using System;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;

namespace BB.Features.Teams.Invite.Models
{
    public class TeamInviteFriendsTableModel : AbstractTableModel
    {
        /// <summary>
        /// Both events start with empty delegates so Data can raise them when no subscriber is
        /// attached.
        /// </summary>
        public event Action<int> NextDataRequired = delegate { };
        public event Action<int> PreviousDataRequired = delegate { };

        private TeamInviteFriendsTemplateModel[] _data;
        
        private int _rowsCount;
        private int _offset;
        private int _totalCount;
        
        public TeamInviteFriendsTableModel(int visibleColumnsCount)
        {
            ColumnsCount = visibleColumnsCount;
        }

        public override object Data(Index index)
        {
            var offset = _offset;
            var total = _totalCount;
            // Cells are numbered row by row: with 3 columns, row 2 column 1 is unit 7. If offset
            // is 5 and 4 items are loaded, units 5 to 8 are present and unit 7 returns _data[2].
            var unitIndex = index.Row * ColumnsCount + index.Column;
            if (unitIndex >= total)
            {
                return null;
            }

            // For a unit before or after the loaded window, the matching event receives the unit
            // index and the cell gets null for now.
            if (unitIndex < offset)
            {
                PreviousDataRequired(unitIndex);
            }
            else if(unitIndex > offset + _data.Length - 1)
            {
                NextDataRequired(unitIndex);
            }
            else
            {
                return _data[unitIndex - offset];
            }
            return null;
        }

        public override int RowsCount => _rowsCount;

        public override int ColumnsCount { get; }

        public void SetData(int offset, TeamInviteFriendsTemplateModel[] data, int totalCount)
        {
            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(offset), $"Offset[{offset}] is below zero");
            }
            
            // An offset equal to totalCount is accepted; only values above it throw.
            if (offset > totalCount)
            {
                throw new ArgumentOutOfRangeException(nameof(offset), $"Offset[{offset}] is beyond total amount[{totalCount}]");
            }

            _offset = offset;
            _data = data;
            _totalCount = totalCount;
            UpdateRowsCount();
        }

        public void ClearData()
        {
            _offset = 0;
            _totalCount = 0;
            _rowsCount = 0;
            _data = Array.Empty<TeamInviteFriendsTemplateModel>();
            UpdateRowsCount();
        }

        private void UpdateRowsCount()
        {
            var total = _totalCount;
            _rowsCount = total / ColumnsCount;
            // Rounds up so a partial last row counts: 7 items over 3 columns give 2 full rows plus
            // 1, so 3.
            if (total % ColumnsCount > 0) _rowsCount++;
        }
    }
}
