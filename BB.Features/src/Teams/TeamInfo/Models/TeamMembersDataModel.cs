/*
 * Exposes a member array to a table widget as a single-column table with one member per row.
 */
using BB.Features.Teams.Common.Models;
using Monosyne.MVC;

namespace BB.Features.Teams.TeamInfo.Models
{
    public class TeamMembersDataModel : AbstractTableModel
    {
        private readonly TeamMemberModel[] _members;

        public TeamMembersDataModel(TeamMemberModel[] members)
        {
            _members = members;
        }

        public override object Data(Index index)
        {
            // With one column the flat index equals the row; for example, row 3, column 0 gives
            // 3*1+0 = 3. Indexes past the end of the array yield null instead of an element.
            int memberIndex = index.Row * ColumnsCount + index.Column;
            if (memberIndex >= _members.Length)
            {
                return null;
            }

            return _members[memberIndex];
        }

        public override int RowsCount => _members.Length;

        public override int ColumnsCount => 1;
    }
}
