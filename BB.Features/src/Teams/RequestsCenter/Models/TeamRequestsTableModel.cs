/*
 * Adapts a list of join-request rows to the single-column table API. It supports dropping one row
 * and turning approval off for every row at once.
 */
using System.Collections.Generic;
using Monosyne.MVC;

namespace BB.Features.Teams.RequestsCenter.Models
{
    public class TeamRequestsTableModel : AbstractTableModel
    {
        private readonly List<TeamRequestTemplateModel> _requests;

        public TeamRequestsTableModel(List<TeamRequestTemplateModel> requests)
        {
            _requests = requests;
        }

        public override object Data(Index index)
        {
            return _requests[index.Row];
        }

        public override int RowsCount => _requests.Count;
        public override int ColumnsCount => 1;

        /// <summary>
        /// List.Remove drops the first reference-equal match and does nothing when the model is
        /// absent.
        /// </summary>
        public void RemoveItem(TeamRequestTemplateModel model)
        {
            _requests.Remove(model);
        }

        /// <summary>
        /// Turns approval off for every request in one pass, then invalidates so the list redraws
        /// with the new flags.
        /// </summary>
        public void DisableRequests()
        {
            foreach (var item in _requests)
            {
                item.IsEnableApprove = false;
            }

            Invalidate(0);
        }
    }
}
