/*
 * Adapts a list of invitation row models to the single-column table API that the invitations list
 * component reads. The controller mutates rows through Remove and passes the same instance back to
 * the component to redraw.
 */
using System.Collections.Generic;
using Monosyne.MVC;

namespace BB.Features.Teams.RequestsCenter.Models
{
    internal class TeamInvitationsTableModel : AbstractTableModel
    {
        private readonly List<TeamInvitationTemplateModel> _invitations;

        public TeamInvitationsTableModel(List<TeamInvitationTemplateModel> invitations)
        {
            // Keeps the caller's list reference, not a copy, so Remove also shrinks the list the
            // caller passed in.
            _invitations = invitations;
        }

        public IReadOnlyList<TeamInvitationTemplateModel> Invitations => _invitations;

        public override object Data(Index index)
        {
            // The column is ignored because there is one column; a row past the end throws from
            // the list indexer.
            return Invitations[index.Row];
        }

        public void Remove(TeamInvitationTemplateModel invitation)
        {
            // The template model does not override Equals here, so IndexOf matches by reference. A
            // model that was never added gives -1 and nothing changes.
            var index = _invitations.IndexOf(invitation);

            if (index >= 0)
            {
                _invitations.RemoveAt(index);
                // Row notifications use the list index, as rows are zero-based.
                RemoveRow(index);
                OnRowsRemoved(index, 1);
            }
        }

        public override int RowsCount => Invitations.Count;
        public override int ColumnsCount => 1;
    }
}
