/*
 * Wraps a list of teams as a one-column table model. The table reads its rows by row index, and
 * the original list is kept for lookups by team id.
 */
using BB.Features.Teams.Common.Models;
using Monosyne.MVC;
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.Teams.Find.Models
{
    internal class FindTeamDataModel : AbstractTableModel
    {
        public readonly IReadOnlyList<TeamInfoModel> Teams;

        public FindTeamDataModel(IReadOnlyList<TeamInfoModel> teams)
        {
            Teams = teams;
            Rows = new List<object>(teams);
        }

        public override int RowsCount => Rows.Count;

        public override int ColumnsCount => 1;

        public List<object> Rows { get; }

        public override object Data(Index index)
        {
            return Rows[index.Row];
        }

        /// <summary>
        /// Searches Teams only, never Rows, so objects added to Rows later are ignored. With
        /// duplicate ids the first match wins; when nothing matches it returns false and a null
        /// model.
        /// </summary>
        public bool TryGetTeam(string teamId, out TeamInfoModel model)
        {
            model = Teams.FirstOrDefault((x) => x.Id == teamId);
            return model != null;
        }
    }

    internal class FindTeamLoadMoreTemplateModel
    {
    }
}
